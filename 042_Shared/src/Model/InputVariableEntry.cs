/*
 * Describes one input variable as a row of the BOY_DT1 data table and renders it as one
 * semicolon-terminated entry.
 */
using SBO;

namespace Shared.Model
{
    [B1Data("BOY_DT1")]
    public class InputVariableEntry:IB1Object
    {
        [B1DataColumn("BOY_DT1e")]
        public string Variable { get; private set; }

        [B1DataColumn("BOY_DT1a")]
        public string VariableDescription { get; private set; }
        
        [B1DataColumn("BOY_DT1b")]
        public string Source { get; private set; }

        [B1DataColumn("BOY_DT1d")]
        public string Caption { get; set; }

        [B1DataColumn("BOY_DT1c")]
        public string Sql { get; set; }

        public InputVariableEntry(string caption, string source, string sql, string variable, string variableDescription)
        {
            Caption = caption;
            Source = source;
            Sql = sql;
            Variable = variable;
            VariableDescription = variableDescription;
        }

        public InputVariableEntry()
        {
        }

        /// <summary>
        /// Returns an empty string when Source is null or empty; a Source of "SQL" in any case uses
        /// the Sql text, prefixed with "SQL:" unless it already starts with that in any case, so
        /// Variable "V", Sql "SELECT 1", Caption "C" gives "V[SQL:SELECT 1|C];"; any other Source
        /// is written unchanged in the same Variable[Source|Caption]; form.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(Source))
            {
                return string.Empty;
            }
         
            if (Source.ToUpperInvariant() == "SQL")
            {
                var source = Sql;
                // Sql must be non-null here, since ToUpperInvariant is called on it.
                if (!source.ToUpperInvariant().StartsWith("SQL:"))
                {
                    source = "SQL:" + source;
                }

                return string.Format("{0}[{1}|{2}];", Variable, source, Caption);
            }
            else
            {
                return string.Format("{0}[{1}|{2}];", Variable, Source, Caption);
            }
        }
    }
}
