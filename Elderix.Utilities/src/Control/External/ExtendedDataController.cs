namespace Elderix.Utilities.Control.External
{
    /// <summary>
    /// Field names (without "U_") of the extended data table @BOY_SBO_EXTDATA, which keeps long
    /// texts under a key, split over the fields Part_0, Part_1, ...
    /// </summary>
    public static class ExtendedDataController
    {
        public const string Key = "BOY_KEY";

        /// <summary>Prefix of the part fields: BOY_PART_0 ... BOY_PART_9.</summary>
        public const string Part = "BOY_PART";
    }
}
