namespace SBO.UI
{
    /// <summary>
    /// Uids of the client's own menus that the parts react to.
    /// </summary>
    public static class MenuUID
    {
        /// <summary>The record menus every data form shares.</summary>
        public static class Generic
        {
            public const string Find = "1281";
            public const string Add = "1282";
            public const string Remove = "1283";
        }
    }

    /// <summary>The record menus under the names other parts use.</summary>
    public static class MenuUid
    {
        public const string Find = MenuUID.Generic.Find;
        public const string AddNew = MenuUID.Generic.Add;
        public const string Duplicate = "1287";
    }

    /// <summary>Uids of the client's standard buttons on a form.</summary>
    public static class SboButton
    {
        public const string Ok = "1";
        public const string Cancel = "2";
    }

    /// <summary>The client's values of a yes/no field, under the names the parts use.</summary>
    public static class SboYesNo
    {
        public const string Yes = "Y";
        public const string No = "N";
    }

    public static class SboOptions
    {
        public const string Y = SboYesNo.Yes;
        public const string N = SboYesNo.No;
    }

    public static class Tokens
    {
        public const string Y = SboYesNo.Yes;
        public const string N = SboYesNo.No;
    }
}
