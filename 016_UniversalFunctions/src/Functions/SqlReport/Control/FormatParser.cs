/*
 * Parses a report format string into one FormatEntry per column. The string is a series of entries
 * separated by ';', and each entry is a column number followed by '|'-separated options in square
 * brackets, e.g. "2[SUM|RIGHT|CAP:Amount]". FormatEntry.ToString writes the same shape, so entries
 * read here can be written back the same way.
 */
using System;
using System.Collections.Generic;
using Shared.Control;
using UniversalFunctions.Functions.SqlReport.Model;

namespace UniversalFunctions.Functions.SqlReport.Control
{
    public static class FormatParser
    {
        public static List<FormatEntry> GetEntriesFromFormat(string rawFormat)
        {
            List<FormatEntry> result = new List<FormatEntry>();
            // Empty entries are dropped, so the trailing ';' that FormatEntry.ToString appends
            // adds nothing.
            string[] rowsFormat = rawFormat.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string rowFormat in rowsFormat)
            {
                // Everything before the first '[' is the column number. An entry without '[' makes
                // IndexOf return -1 and Substring throw, and a non-numeric prefix makes
                // Convert.ToInt32 throw a FormatException.
                string column = rowFormat.Substring(0, rowFormat.IndexOf("["));
                // Takes the text between '[' and the last character. For "12[SUM|HIDE]" (length
                // 12, column "12") it starts at index 3 and takes 12 - 2 - 2 = 8 characters,
                // giving "SUM|HIDE".
                string parameters = rowFormat.Substring(rowFormat.IndexOf("[") + 1, rowFormat.Length - column.Length - 2);

                // Starts from an all-default entry, so any option not named in the brackets stays
                // empty, false or 0.
                FormatEntry currentFormat = new FormatEntry(Convert.ToInt32(column), 
                    string.Empty, string.Empty, false, false, 
                    false, string.Empty, 0, string.Empty, string.Empty, false, 0, 0, false);

                string[] allColumnParameters = parameters.Split(new[] { '|' });
                foreach (string column1 in allColumnParameters)
                {
                    // Keywords match case-insensitively through this upper-cased copy. Tokens are
                    // not trimmed, so "SUM " misses its case and falls to the default branch.
                    string columnTemp = column1.ToUpperInvariant();
                    
                    switch (columnTemp)
                    {
                        case "SUM":
                            currentFormat.Sum = true;
                            break;
                        case "RIGHT":
                            currentFormat.RightJustified = true;
                            break;
                        case "EDIT":
                            currentFormat.Editable = true;
                            break;
                        case "HIDE":
                            currentFormat.Hide = true;
                            break;
                            case "SEARCH":
                            currentFormat.Search = true;
                            break;
                        case "CHECK":
                            currentFormat.ColumnType = columnTemp;
                            break;
                        // Prefixed tokens carry a value after the colon. Any other token becomes
                        // the golden arrow type, including the empty token that "3[]" produces. A
                        // later token therefore overwrites an earlier LB: or MULTI: setting.
                        default:
                            if (columnTemp.StartsWith("LB:"))
                            {
                                currentFormat.GoldenArrowType = "LB:";
                                // The universal function code is taken from the upper-cased token,
                                // not the original text.
                                currentFormat.GoldenArrowUniversalFunction = columnTemp.Substring(3);
                            }
                            else if (columnTemp.StartsWith("CAP:"))
                            {
                                //Get column 1 without uppercase
                                currentFormat.Caption = column1.Substring(4);
                            }
                            else if (columnTemp.StartsWith("WIDTH:"))
                            {
                                currentFormat.Width = Convert.ToInt32(columnTemp.Substring(6));
                            }
                            else if (columnTemp.StartsWith("COMBO:"))
                            {
                                currentFormat.ColumnType = "COMBO";
                                // Uses the original-case token. ToString writes each '|' inside
                                // the combo SQL as $PIPE$, so the '|' split above cannot cut the
                                // SQL apart.
                                currentFormat.ComboboxSql = PipeCharController.ReplacePipe(column1.Substring(6));
                            }
                            else if (columnTemp.StartsWith("MULTI:"))
                            {
                                // "MULTI:4,5" sets the object type column to 4 and the primary key
                                // column to 5. Fewer than two numbers makes the index lookup
                                // throw.
                                string[] extraValues = columnTemp.Substring(6).Split(new char[]{','});
                                currentFormat.GoldenArrowObjectTypeColumn = Convert.ToInt32(extraValues[0]);
                                currentFormat.GoldenArrowPrimaryKeyColumn = Convert.ToInt32(extraValues[1]);
                                currentFormat.GoldenArrowType = "MULTI:";
                            }
                            else
                            {
                                currentFormat.GoldenArrowType = columnTemp;
                            }
                            break;
                    }
                }

                result.Add(currentFormat);
            }

            return result;
        }
    }
}
