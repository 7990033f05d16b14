using SBO.DI;

namespace LetterMerge.Control
{
    /// <summary>
    /// The activity defaults of the mass merge form, kept in one row of @BOY_20_BFCFGD that the
    /// form's items are bound to.
    /// </summary>
    public static class ActivityDefaultController
    {
        /// <summary>
        /// Makes sure the defaults row exists, so the form has a row to show and edit; a new row
        /// takes the fields' default values.
        /// </summary>
        public static void GetConfiguration()
        {
            var table = new B1UserTable(Tables.ActivityDefault.Uid);
            if (!table.GetByKey("1"))
            {
                table.Code = "1";
                table.Name = "1";
                table.Add();
            }
        }
    }
}
