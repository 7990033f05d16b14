/*
 * Describes one line of a multi-button configuration: its caption, function type and universal
 * function code. Code and LineId identify it, and Code matches the header's sub-table key.
 */
using SBO;

namespace FunctionButtons.Model
{
    [B1Table("@BOY_99_MBCL")]
    public class MultiButtonConfigurationLine : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("LineId")]
        public int LineId { get; set; }

        [B1Field("U_BOY_CAP")]
        public string Caption { get; set; }

        [B1Field("U_BOY_TYPE")]
        public string Function { get; set; }

        [B1Field("U_BOY_UF")]
        public string UniversalFunction { get; set; }

        public MultiButtonConfigurationLine()
        {
        }

        public MultiButtonConfigurationLine(string code, int lineId, string caption, string function, string universalFunction)
        {
            Code = code;
            LineId = lineId;
            Caption = caption;
            Function = function;
            UniversalFunction = universalFunction;
        }

        public static MultiButtonConfigurationLine CreateEmpty()
        {
            // The line id is -1 and every string is empty, so no property of the blank line is
            // null.
            return new MultiButtonConfigurationLine(string.Empty, -1, string.Empty, string.Empty, string.Empty);
        }
    }
}
