namespace SBO.UI
{
    /// <summary>
    /// Represents an SAPbouiCOM.ItemInfo object in the B1Way model.
    /// Use this class when you want to design a form in a Strongly Typed way without losing the functionality you got
    /// from the SAPbouiCOM api
    /// </summary>
    public class B1ItemInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="B1ItemInfo"/> class.
        /// </summary>
        /// <param name="forminfo">The forminfo.</param>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="columnUid">The column uid.</param>
        public B1ItemInfo(B1FormInfo forminfo, string itemUid, string columnUid)
        {
            // The alias is copied out once here, so later changes to the form info are not
            // reflected in this object.
            var forminfo1 = forminfo.GetItemInfo(itemUid, columnUid);
            this.Alias = forminfo1.Alias;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="B1ItemInfo"/> class.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="columnUid">The column uid.</param>
        public B1ItemInfo(string formType, string itemUid, string columnUid)
        {
            // Builds a fresh form info from the form type on every call, so creating many item
            // infos for the same form repeats this work; the other constructors take a form info
            // that can be reused.
            var forminfo = new B1FormInfo(formType);
            var forminfo1 = forminfo.GetItemInfo(itemUid, columnUid);
            this.Alias = forminfo1.Alias;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="B1ItemInfo"/> class.
        /// </summary>
        /// <param name="formInfo">The form info.</param>
        /// <param name="itemUid">The item uid.</param>
        public B1ItemInfo(B1FormInfo formInfo, string itemUid)
        {
            // A column uid of "-1" is passed when no column is given.
            var forminfo1 = formInfo.GetItemInfo(itemUid, "-1");
            this.Alias = forminfo1.Alias;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="B1ItemInfo" /> class.
        /// </summary>
        /// <param name="formType"><see cref="B1ItemInfo(string, string, string)"/></param>
        /// <param name="itemUid">The item uid.</param>
        public B1ItemInfo(string formType, string itemUid)
        {
            var forminfo = new B1FormInfo(formType);
            var forminfo1 = forminfo.GetItemInfo(itemUid, "-1");
            this.Alias = forminfo1.Alias;
        }

        /// <summary>
        /// Only the alias is kept from the looked-up item info; it can only be set by the
        /// constructors.
        /// </summary>
        public string Alias { get; private set; }
    }
}
