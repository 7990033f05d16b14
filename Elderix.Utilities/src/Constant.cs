namespace Elderix.Utilities
{
    /// <summary>
    /// The values the client stores for yes/no fields and check boxes.
    /// </summary>
    public static class Constant
    {
        public const string Yes = "Y";
        public const string No = "N";
    }
}
