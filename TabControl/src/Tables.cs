namespace TabControl
{
    /// <summary>
    /// The user table holding the tab order: one row per form type and item, naming the item the
    /// TAB key moves to from it.
    /// </summary>
    public struct Tables
    {
        public struct TabControl
        {
            public const string Uid = "BOY_61_TABCTRL";

            public struct Fields
            {
                public const string FormType = "BOY_FORMTYPE";
                public const string ItemUid = "BOY_ITEMUID";
                public const string NextItemUid = "BOY_NEXTUID";
            }
        }
    }
}
