/*
 * Carries the identifying details of one form item or column: its UIDs and form type plus display
 * texts such as the form title, item description and column name.
 */
namespace Toolbox.Model
{
    public class HelpSystemEntryInformationModel
    {
        public string ItemUid { get; set; }
        
        public string FormType { get; set; }
        
        public string Column { get; set; }

        public string FormTitle { get; set; }

        public string ItemDescription { get; set; }

        public string ColumnName { get; set; }

        /// <summary>
        /// The parameter order differs from the property order: itemDescription is second and
        /// formTitle fourth, so positional calls must follow the signature.
        /// </summary>
        public HelpSystemEntryInformationModel(string itemUid, string itemDescription, string formType, string formTitle, string column, string columnName)
        {
            ItemUid = itemUid;
            FormType = formType;
            Column = column;
            ColumnName = columnName;
            ItemDescription = itemDescription;
            FormTitle = formTitle;
        }
    }
}
