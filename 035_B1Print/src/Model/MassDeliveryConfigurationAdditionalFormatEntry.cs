/*
 * Maps one row of the form data table BOY_DT1 to a column number, caption and column name. IsUsed
 * reports whether a caption is set, and ToString formats the number and caption as one short
 * segment.
 */
using System.Text;
using SBO;

namespace B1Print.Model
{
    [B1Data("BOY_DT1")]
    public class MassDeliveryConfigurationAdditionalFormatEntry: IB1Object
    {
        [B1DataColumn("BOY_DT1a")]
        public int ColumnNumber { get; set; }
        
        [B1DataColumn("BOY_DT1b")]
        public string Caption { get; set; }
        
        [B1DataColumn("BOY_DT1c")]
        public string ColumnName { get; set; }
        
        /// <summary>
        /// Sets only number and caption, so ColumnName stays null.
        /// </summary>
        public MassDeliveryConfigurationAdditionalFormatEntry(int columnNumber, string caption)
        {
            ColumnNumber = columnNumber;
            Caption = caption;
        }

        public MassDeliveryConfigurationAdditionalFormatEntry() {}

        /// <summary>
        /// Returns true only for a non-null, non-empty Caption. A caption of spaces counts as used.
        /// </summary>
        public bool IsUsed()
        {
            return !string.IsNullOrEmpty(Caption);
        }

        /// <summary>
        /// For ColumnNumber 3 and Caption "Net|Total" this gives "3[CAP:Net_Total];". With an empty
        /// caption it gives "3[];". ColumnName is not included.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(ColumnNumber + "[");
            if (!string.IsNullOrEmpty(Caption))
            {
                sb.Append("CAP:" + Caption.Replace("|", "_"));
            }
            sb.Append("];");
            return sb.ToString();
        }
    }
}
