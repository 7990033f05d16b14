// Written for the build: the line model of a mandatory-field rule was missing. Its members are the
// ones the part uses; the fields are those SetupFields creates on BOY_MANDATORY_LINES.
using System.Collections.Generic;
using System.Linq;
using SBO;

namespace MandatoryFields.Model
{
    /// <summary>
    /// One field (item, or matrix/grid column) of a rule, with the values that count as empty.
    /// </summary>
    public class MandatoryFieldConfigurationField : IB1Object
    {
        /// <summary>
        /// Separates several empty values in the stored text, e.g. "0;-1".
        /// </summary>
        public const char EmptyValueSeparator = ';';

        /// <summary>
        /// Parameterless constructor for the data layer.
        /// </summary>
        public MandatoryFieldConfigurationField()
        {
        }

        public MandatoryFieldConfigurationField(string itemUid, string description, string columnUid, string emptyValuesRaw,
            bool ignoreLastLine, string category, bool warningOnly)
        {
            ItemUid = itemUid;
            Description = description;
            ColumnUid = columnUid;
            EmptyValuesRaw = emptyValuesRaw;
            IgnoreLastLine = ignoreLastLine;
            Category = category;
            WarningOnly = warningOnly;
        }

        /// <summary>
        /// Code of the rule the line belongs to (the data layer matches lines to rules by it).
        /// </summary>
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_BOY_UID")]
        public string ItemUid { get; set; }

        [B1Field("U_BOY_COL")]
        public string ColumnUid { get; set; }

        [B1Field("U_BOY_DESC")]
        public string Description { get; set; }

        /// <summary>
        /// The empty values as stored. An empty text means that only an empty value is missing.
        /// </summary>
        [B1Field("U_BOY_EMPT")]
        public string EmptyValuesRaw { get; set; }

        [B1Field("U_BOY_ILR")]
        public bool IgnoreLastLine { get; set; }

        [B1Field("U_BOY_CATE")]
        public string Category { get; set; }

        [B1Field("U_BOY_WARL")]
        public bool WarningOnly { get; set; }

        /// <summary>
        /// The values that count as not filled in: the stored text split at the separator, so ""
        /// gives one empty value.
        /// </summary>
        public List<string> EmptyValues
        {
            get { return (EmptyValuesRaw ?? string.Empty).Split(EmptyValueSeparator).ToList(); }
        }
    }
}
