/*
 * Holds the display settings for one column of an SQL report and writes them back as format text.
 * FormatParser builds these entries from a format string, and ToString emits the same syntax, so
 * an entry parsed and printed again gives equivalent text. The attributes map each property to a
 * data column. IsUsed and ColumnNoDescription tell whether and how a column has been customised,
 * and the three missing-value checks flag settings that lack the value they need.
 */
using System;
using System.Linq;
using System.Text;

namespace UniversalFunctions.Functions.SqlReport.Model
{
    [SBO.B1Data("BOY_DT1")] 
    public class FormatEntry : SBO.IB1Object
    {
        /// <summary>
        /// The column number 1, 2, 3
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1a")] 
        public int ColumnNo { get; set; }

        /// <summary>
        /// Column 3 with caption "Total" reads "3 (Total)". With settings but no caption it reads
        /// "3 &lt;" plus the translated Formatted text plus "&gt;". A column with nothing set reads
        /// just "3".
        /// </summary>
        public string ColumnNoDescription
        {
            get
            {
                if (IsUsed())
                {
                    if (string.IsNullOrEmpty(Caption))
                    {
                        return ColumnNo + " <" + LRF.Translation.Formatted + ">";
                    }

                    return ColumnNo + " (" + Caption + ")";
                }
                return ColumnNo.ToString();
            }
        }

        /// <summary>
        /// A string of a specific GoldenArrow type to handle
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1b")] 
        public string GoldenArrowType { get; set; }

        /// <summary>
        /// The universal function code to run when the golden arrow is clicked (only available when golden arrow type = "LB:")
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1c")] 
        public string GoldenArrowUniversalFunction { get; set; }

        /// <summary>
        /// Should the column be editable?
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1e")] 
        public bool Editable { get; set; }

        /// <summary>
        /// Should the column contain a sum in the bottom?
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1d")] 
        public bool Sum { get; set; }

        /// <summary>
        /// The data in the column should be right justified
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1f")] 
        public bool RightJustified { get; set; }

        /// <summary>
        /// The caption that should show up for the column.
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1h")] 
        public string Caption { get; set; }

        /// <summary>
        /// The width of the column
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1m")] 
        public int Width { get; set; }

        /// <summary>
        /// The type of the column ("CHECK" or "COMBO")
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1l")] 
        public string ColumnType { get; set; }


        /// <summary>
        /// The SQL used to retrieve the combobox content
        /// MUST follow the pattern: SELECT value, Description (example. SELECT U_Code, U_Description FROM [@BOY2])
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1n")] 
        public string ComboboxSql { get; set; }

        /// <summary>
        /// Should the column be hidden?
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1k")] 
        public bool Hide { get; set; }

        [SBO.B1DataColumn("BOY_DT1o")] 
        public bool Search { get; set; }

        /// <summary>
        /// Column numbers of the row values that a MULTI: golden arrow uses. 0 means unset, since
        /// report columns are numbered from 1.
        /// </summary>
        [SBO.B1DataColumn("BOY_DT1i")] 
        public int GoldenArrowObjectTypeColumn { get; set; }

        [SBO.B1DataColumn("BOY_DT1j")] 
        public int GoldenArrowPrimaryKeyColumn { get; set; }

        public FormatEntry(int column, string goldenArrowType, string goldenArrowUniversalFunction, bool editable,
            bool sum, bool rightJustified, string caption, int width, string columnType, string comboboxSql, bool hide, 
            int goldenArrowObjectTypeColumn, int goldenArrowPrimaryKeyColumn, bool search)
        {
            ColumnNo = column;
            GoldenArrowType = goldenArrowType;
            GoldenArrowUniversalFunction = goldenArrowUniversalFunction;
            Editable = editable;
            Sum = sum;
            RightJustified = rightJustified;
            Caption = caption;
            Width = width;
            ColumnType = columnType;
            ComboboxSql = comboboxSql;
            Hide = hide;
            GoldenArrowObjectTypeColumn = goldenArrowObjectTypeColumn;
            GoldenArrowPrimaryKeyColumn = goldenArrowPrimaryKeyColumn;
            Search = search;
        }

        public FormatEntry()
        {
        }

        /// <summary>
        /// True when any setting differs from the defaults the parser starts from: a non-empty
        /// golden arrow type, caption or column type, a non-zero width, or any flag that is set.
        /// </summary>
        public bool IsUsed()
        {
            bool goldenArrow = !string.IsNullOrEmpty(GoldenArrowType);
            bool caption = !string.IsNullOrEmpty(Caption);
            bool columnTypeWasSet = !string.IsNullOrEmpty(ColumnType);
            bool width = Width != 0;

            return goldenArrow || Editable || Sum || RightJustified || caption || Hide || columnTypeWasSet || width || Search;
        }

        /// <summary>
        /// Emits options in a fixed order: golden arrow, column type, SUM, EDIT, RIGHT, HIDE,
        /// SEARCH, WIDTH, CAP. For column 2 with Sum, width 80 and caption "Amt" it gives
        /// "2[SUM|WIDTH:80|CAP:Amt];". An entry with nothing set gives "2[];".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(ColumnNo + "[");

            // Tracks whether a '|' separator is needed before the next option.
            bool first = true;
            if (!string.IsNullOrEmpty(GoldenArrowType))
            {
                first = false;
                // Only LB: and MULTI: carry values; any other golden arrow type is written as
                // stored.
                if (GoldenArrowType.ToUpperInvariant() == "LB:")
                    sb.Append("LB:" + GoldenArrowUniversalFunction);
                else if (GoldenArrowType.ToUpperInvariant() == "MULTI:")
                    sb.AppendFormat("MULTI:{0},{1}", GoldenArrowObjectTypeColumn, GoldenArrowPrimaryKeyColumn);
                else sb.Append(GoldenArrowType);
            }

            if (!string.IsNullOrEmpty(ColumnType))
            {
                if (!first) sb.Append("|");
                first = false;
                // Each '|' in the combo SQL is written as $PIPE$, so the parser's '|' split keeps
                // the SQL whole.
                if (ColumnType == "COMBO")
                    sb.Append(ColumnType + ":" + ComboboxSql.Replace("|", "$PIPE$"));
                else sb.Append(ColumnType);
            }

            if (Sum)
            {
                if (!first) sb.Append("|");
                first = false;
                sb.Append("SUM");
            }

            if (Editable)
            {
                if (!first) sb.Append("|");
                first = false;
                sb.Append("EDIT");
            }

            if (RightJustified)
            {
                if (!first) sb.Append("|");
                first = false;
                sb.Append("RIGHT");
            }

            if (Hide)
            {
                if (!first) sb.Append("|");
                first = false;
                sb.Append("HIDE");
            }

            if (Search)
            {
                if (!first) sb.Append("|");
                first = false;
                sb.Append("SEARCH");
            }

            if (Width != 0)
            {
                if (!first) sb.Append("|");
                first = false;
                sb.Append("WIDTH:" + Width);
            }

            if (!string.IsNullOrEmpty(Caption))
            {
                if (!first) sb.Append("|");
                first = false;
                // Each '|' in a caption becomes '_' for the same reason, so such a caption does
                // not come back unchanged.
                sb.Append("CAP:" + Caption.Replace("|", "_"));
            }
           
            // The trailing ';' separates this entry from the next when entries are joined into one
            // format string.
            sb.Append("];");
            
            return sb.ToString();
        }

        public bool IsUniversalFunctionMissing()
        {
            // Needs a non-null GoldenArrowType, since ToUpperInvariant is called on it. Returns
            // true for an LB: arrow that has no function code.
            return GoldenArrowType.ToUpperInvariant() == "LB:" && string.IsNullOrEmpty(GoldenArrowUniversalFunction);
        }

        public bool IsComboboxSqlMissing()
        {
            // Needs a non-null ColumnType. Returns true for a COMBO column that has no SQL.
            return ColumnType.ToUpperInvariant() == "COMBO" && string.IsNullOrEmpty(ComboboxSql);
        }

        public bool IsMultiTargetColumnsMissing()
        {
            // Returns true for a MULTI: arrow when either target column is still 0.
            return (GoldenArrowType.ToUpperInvariant() == "MULTI:" &&
                    (GoldenArrowObjectTypeColumn == 0 || GoldenArrowPrimaryKeyColumn == 0));
        }
    }
}
