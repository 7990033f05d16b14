/*
 * Stores one piece of .NET code as a user-table row: its text, the language it is written in, and
 * reference and using-import text kept alongside it.
 */
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_B1UP_DOTNETCODE")]
    public class DotNetCode : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        /// <summary>
        /// Description reads and writes the table's Name column, not a column of its own.
        /// </summary>
        [B1Field("Name")]
        public string Description { get; set; }

        [B1Field("U_BOY_DOTDYCO")]
        public string CodeToRun { get; set; }

        /// <summary>
        /// The language is held as a DotNetProgrammingLanauge value in its own column.
        /// </summary>
        [B1Field("U_BOY_DOTDYCOL")]
        public DotNetProgrammingLanauge Language{ get; set; }

        [B1Field("U_BOY_DOTDYCOR")]
        public string References { get; set; }

        [B1Field("U_BOY_DOTDYCOU")]
        public string UsingImports { get; set; }

        public DotNetCode(string code, string description, string codeToRun, DotNetProgrammingLanauge language, string references, string usingImports)
        {
            Code = code;
            Description = description;
            CodeToRun = codeToRun;
            Language = language;
            References = references;
            UsingImports = usingImports;
        }

        public DotNetCode()
        {
        }
    }
}
