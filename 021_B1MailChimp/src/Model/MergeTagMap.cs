/*
 * Links a merge tag in a list to a field read from one of five source kinds. All four values are
 * public fields that callers may overwrite.
 */
#region Using Directives

#endregion

namespace B1MailChimp.Model
{
    public class MergeTagMap
    {
        #region Constructors and Destructors

        public MergeTagMap(string list, string mergeTag, TableType table, string field)
        {
            List = list;
            MergeTag = mergeTag;
            Table = table;
            Field = field;
        }
        #endregion

        #region Enumerations
        /// <summary>
        /// Explicit numbers fix each member's integer value, so reordering the members does not
        /// change them.
        /// </summary>
        public enum TableType
        {
            BusinessPartner = 1,
            ContactPerson = 2,
            AddressBillTo = 3,
            AddressShipTo = 4,
            Sql = 5
        }
        #endregion
        #region Constants and Fields

        public string Field;

        public string List;

        public string MergeTag;

        public TableType Table;
        #endregion
    }
}
