/*
 * Fills a template string with live values from an SAP Business One form. Fixed special keywords
 * are replaced first, then item keywords read from form items (with an optional row word such as
 * LAST or SELECTED), then data-source keywords read from the form's DB data sources, and finally
 * `$[NEWID]` from a form data object key. Each value is rendered by its format type (String, Date,
 * Number, Currency) and by an output style that decides quoting and escaping. Number parsing goes
 * through helpers that strip currency and unit codes and normalise separators, using company
 * separator settings cached in one static field. Two further helpers split a keyword into its
 * parts without resolving it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Holds only static members and no instance state; the only shared state is the separator
    /// cache kept by the nested NumberSeperatorController.
    /// </summary>
    public class DynamicItemData
    {
        /// <summary>
        /// Item keyword `$[$item.col.type]`, e.g. `$[$38.1.NUMBER]` gives item "38", col "1", type
        /// "NUMBER". Each group's leading `.` accepts any one character, so only the characters
        /// after the first are limited to letters, digits and underscore.
        /// </summary>
        public const string RegExItemPattern = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\]";
        /// <summary>
        /// Adds a fourth row segment whose characters may also include '-', so words like `LAST-1`
        /// and numbers like `-2` fit. The unescaped closing bracket outside a character class
        /// matches a literal ']'.
        /// </summary>
        public const string RegExItemPatternExtended = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\.(?<row>.[a-zA-Z0-9_-]*)]";
        /// <summary>
        /// Data-source keyword `$[table.field.type]`. Because the table group may start with any
        /// character, including '$', this pattern would also match an item keyword such as
        /// `$[$38.1.NUMBER]` (table "$38"), so the item passes must run before it.
        /// </summary>
        public const string RegExDbdsPattern = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\]";
        /// <summary>
        /// Has no type group, so callers reading Groups["type"] from its matches always get an
        /// empty string.
        /// </summary>
        public const string RegExDbdsPatternWithoutType = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\]";

        #region Replace keywords public

        /// <summary>
        /// SqlStyle with no object key, so any `$[NEWID]` is left in the result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys)
        {
            return ReplaceDynamicKeywordsWithData(row, eventForm, stringWithKeys, DynamicItemDataOutputStyle.SqlStyle, null);
        }


        /// <summary>
        /// SqlStyle with an object key, which lets `$[NEWID]` be resolved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys, string formDataObjectKey)
        {
            return ReplaceDynamicKeywordsWithData(row, eventForm, stringWithKeys, DynamicItemDataOutputStyle.SqlStyle, formDataObjectKey);
        }


        /// <summary>
        /// Caller-chosen style with no object key; `$[NEWID]` stays as written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys, DynamicItemDataOutputStyle style)
        {
            return ReplaceDynamicKeywordsWithData(row, eventForm, stringWithKeys, style, null);
        }


        /// <summary>
        /// Runs the passes in a fixed order: special keywords, extended item keywords, plain item
        /// keywords, typed data-source keywords, untyped data-source keywords, then NEWID. Each
        /// pass scans the string produced by the previous one, so a keyword already replaced is not
        /// seen again. Exceptions from item or data-source lookups are not caught here and leave
        /// the method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys, DynamicItemDataOutputStyle style, string formDataObjectKey)
        {
            // Fixed keywords are resolved before any form lookup, so the later regex passes run on
            // text that already contains their values.
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceUser(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplacePeriod(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceUserName(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceDatabaseName(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceSchemaCrystalSyntax(stringWithKeys);

            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceLocalization(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCompanyName(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceServerName(stringWithKeys);

            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceServerDate(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceServerTime(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceSystemId(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceInstallationId(stringWithKeys);

            // Only these two need data from the caller: the pane level comes from the form and the
            // row keyword takes the row argument.
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentPanelevel(eventForm.PaneLevel, stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceRow(stringWithKeys, row);

            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceAttactmentFolder(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceWordFolder(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceBitmapFolder(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceExcelFolder(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceExtensionFolder(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceXmlFolder(stringWithKeys);

            // The language value comes from the running add-on, not from the form.
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentLanguage(QuariFen.Addon.CurrentRunningLanguage, stringWithKeys);

            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentBranch(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentBranchName(stringWithKeys);

            // The delimiter wraps String and Date values only; Number and Currency output is never
            // wrapped.
            string singleQuote;
            if (style == DynamicItemDataOutputStyle.RawStyle)
            {
                // RawStyle inserts values verbatim: no delimiter and, below, no escaping.
                singleQuote = string.Empty;
            }
            else if (style == DynamicItemDataOutputStyle.EscapeEmbeddedDoubleQuoteAndWrapInDoubleQuote)
            {
                // For code: text becomes a string literal, "a \"b\"".
                singleQuote = "\"";
            }
            else
            {
                // Any other style gets single quotes, but embedded single quotes are doubled only
                // when the style is SqlStyle itself.
                singleQuote = "'";
            }

            // Extended item syntax (with row)
            var itaDynamicItemDataRegex = new Regex(RegExItemPatternExtended, RegexOptions.IgnoreCase);
            // The match collection is taken from the string as it is now; reassigning
            // stringWithKeys in the loop does not change the matches being walked.
            var itaDynamicItemDataMatches = itaDynamicItemDataRegex.Matches(stringWithKeys);
            if (itaDynamicItemDataMatches.Count > 0)
            {
                for (int i = 0; i < itaDynamicItemDataMatches.Count; i++)
                {
                    var match = itaDynamicItemDataMatches[i];
                    // Replace swaps every occurrence of this exact keyword text, so a repeated
                    // keyword is filled at its first match. Its later matches still read the item
                    // again but find nothing left to replace.
                    var origValue = match.Value;

                    var item = match.Groups["item"].Value;
                    var column = match.Groups["col"].Value;
                    // Type and row are upper-cased so they compare case-insensitively; an
                    // unrecognised type such as TEXT falls to String.
                    var type = match.Groups["type"].Value.ToUpperInvariant();
                    var rowValue = match.Groups["row"].Value.ToUpperInvariant();

                    DynamicItemDataFormatType formatType;
                    switch (type)
                    {
                        case "CURRENCY":
                            formatType = DynamicItemDataFormatType.Currency;
                            break;
                        case "NUMBER":
                            formatType = DynamicItemDataFormatType.Number;
                            break;
                        case "DATE":
                            formatType = DynamicItemDataFormatType.Date;
                            break;
                        default:
                            formatType = DynamicItemDataFormatType.String;
                            break;
                    }

                    // -1 marks an unresolved row; GetItemValue later reads -1 as the first row (0
                    // for a grid, 1 for a matrix).
                    int rowParsed = -1;
                    switch (rowValue)
                    {
                        case "":
                            rowParsed = row;
                            break;
                        case "FIRST":
                        case "LAST":
                        case "LAST-1":
                        case "SELECTED":
                        case "FOCUSED":
                            {
                                // A row word needs the item itself, because a matrix counts rows
                                // from 1 and a grid from 0.
                                var dynamicItem = eventForm.Items[item];
                                switch (dynamicItem.Type)
                                {
                                    case BoFormItemTypes.it_MATRIX:
                                        {
                                            // Matrix
                                            var matrix = new B1Matrix(dynamicItem.InnerItem, dynamicItem.InnerForm);

                                            // With 5 visual rows: FIRST gives 1, LAST gives 5 and
                                            // LAST-1 gives 4.
                                            var rowCount = matrix.VisualRowCount;

                                            switch (rowValue)
                                            {
                                                case "FIRST":
                                                    rowParsed = 1;
                                                    break;
                                                case "LAST":
                                                    rowParsed = rowCount;
                                                    break;
                                                case "LAST-1":
                                                    rowParsed = rowCount - 1;
                                                    break;
                                                case "SELECTED":
                                                    // Starting from -1 in selection order returns the
                                                    // first row the user selected; -1 means none, and
                                                    // rowParsed then stays -1.
                                                    var selected = matrix.GetNextSelectedRow(-1, BoOrderType.ot_SelectionOrder);
                                                    if (selected == -1)
                                                    {
                                                        break;
                                                    }
                                                    rowParsed = selected;
                                                    break;
                                                case "FOCUSED":
                                                    // With no focused cell the row stays -1.
                                                    var cellFocus = matrix.GetCellFocus();
                                                    if (cellFocus == null)
                                                    {
                                                        break;
                                                    }
                                                    rowParsed = cellFocus.RowIndex;
                                                    break;
                                            }
                                        }
                                        break;
                                    case BoFormItemTypes.it_GRID:
                                        {
                                            var grid = new B1Grid(dynamicItem.InnerItem, dynamicItem.InnerForm);
                                            var gridRows = grid.Rows;
                                            // A grid counts from 0, so with 5 rows FIRST gives 0,
                                            // LAST gives 4 and LAST-1 gives 3. In an empty grid
                                            // LAST gives -1, which GetItemValue treats as row 0.
                                            var rowCount = gridRows.Count;
                                            switch (rowValue)
                                            {
                                                case "FIRST":
                                                    rowParsed = 0;
                                                    break;
                                                case "LAST":
                                                    rowParsed = rowCount - 1;
                                                    break;
                                                case "LAST-1":
                                                    rowParsed = rowCount - 2;
                                                    break;
                                                case "SELECTED":
                                                    var selectedRows = gridRows.SelectedRows;
                                                    if (selectedRows.Count == 0)
                                                    {
                                                        break;
                                                    }
                                                    // The first entry of the selected-rows collection is
                                                    // used. GridRowIndex is a visual grid row, which
                                                    // GetItemValue maps to a data table row.
                                                    rowParsed = selectedRows.FirstOrDefault().GridRowIndex;
                                                    break;
                                                case "FOCUSED":
                                                    var cellFocus = grid.GetCellFocus();
                                                    if (cellFocus == null)
                                                    {
                                                        break;
                                                    }
                                                    rowParsed = cellFocus.RowIndex;
                                                    break;
                                            }
                                        }
                                        break;
                                    default:
                                        // Other item types ignore the row word and use the row
                                        // argument.
                                        rowParsed = row;
                                        break;
                                }
                                break;
                            }
                        default:
                            // Allow the input to be a row number
                            int tmpRow;
                            // A numeric row such as "3" is used as is, and "-2" also parses. An
                            // unknown word leaves -1.
                            if (int.TryParse(rowValue, out tmpRow))
                            {
                                rowParsed = tmpRow;
                            }
                            break;
                    }

                    // The runtime type of the returned object depends on the item type and format
                    // type; the switch below converts it again for output.
                    var item_value = GetItemValue(eventForm, item, column, rowParsed, formatType);

                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            // For caption-style items the value is already text; for other items
                            // ToString gives the text read from the item.
                            var singleQuoteFixed = item_value.ToString();
                            if (style == DynamicItemDataOutputStyle.SqlStyle)
                            {
                                singleQuoteFixed = singleQuoteFixed.Replace("'", "''"); // Escape single quotes.. If string value is ITEM'S then output should be: 'ITEM''S'
                            }
                            else if (style == DynamicItemDataOutputStyle.EscapeEmbeddedDoubleQuoteAndWrapInDoubleQuote)
                            {
                                // Backslashes are doubled before quotes are escaped; the reverse
                                // order would double the backslashes just added for the quotes.
                                // Example: a"b\ becomes a\"b\\ and is then wrapped as "a\"b\\".
                                singleQuoteFixed = singleQuoteFixed.Replace("\\", "\\\\").Replace("\"", "\\\"");
                            }

                            // With SqlStyle, the text it's is inserted as 'it''s'; with RawStyle
                            // it is inserted bare.
                            stringWithKeys = stringWithKeys.Replace(origValue, singleQuote + singleQuoteFixed + singleQuote);
                            break;
                        case DynamicItemDataFormatType.Date:
                            // A DateTime passes through Convert.ToDateTime unchanged, and a string
                            // is parsed with invariant rules. The output is always year-month-day
                            // with dashes, inside the style's delimiter.
                            stringWithKeys = stringWithKeys.Replace(origValue, singleQuote + Convert.ToDateTime(item_value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd") + singleQuote);
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            // Numbers are written with the invariant culture, so 1234.5 is output
                            // as 1234.5 whatever the UI culture. A string value that is not
                            // numeric throws FormatException here.
                            stringWithKeys = stringWithKeys.Replace(origValue, Convert.ToDouble(item_value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                            break;
                    }
                }
            }

            // Item syntax
            var dynamicItemDataRegex = new Regex(RegExItemPattern, RegexOptions.IgnoreCase);
            // The plain item pass has no row word; every match uses the row argument directly.
            var dynamicItemDataMatches = dynamicItemDataRegex.Matches(stringWithKeys);
            if (dynamicItemDataMatches.Count > 0)
            {
                for (int i = 0; i < dynamicItemDataMatches.Count; i++)
                {
                    var match = dynamicItemDataMatches[i];
                    var origValue = match.Value;

                    var item = match.Groups["item"].Value;
                    var column = match.Groups["col"].Value;
                    var type = match.Groups["type"].Value.ToUpperInvariant();

                    DynamicItemDataFormatType formatType;
                    switch (type)
                    {
                        case "CURRENCY":
                            formatType = DynamicItemDataFormatType.Currency;
                            break;
                        case "NUMBER":
                            formatType = DynamicItemDataFormatType.Number;
                            break;
                        case "DATE":
                            formatType = DynamicItemDataFormatType.Date;
                            break;
                        default:
                            formatType = DynamicItemDataFormatType.String;
                            break;
                    }

                    // The row argument is passed unchanged; GetItemValue maps -1 to a grid's row
                    // 0, and -1 or 0 to a matrix's row 1.
                    var itemValue = GetItemValue(eventForm, item, column, row, formatType);

                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            var singleQuoteFixed = itemValue.ToString();
                            if (style == DynamicItemDataOutputStyle.SqlStyle)
                            {
                                singleQuoteFixed = singleQuoteFixed.Replace("'", "''"); // Escape single quotes.. If string value is ITEM'S then output should be: 'ITEM''S'
                            }
                            else if (style == DynamicItemDataOutputStyle.EscapeEmbeddedDoubleQuoteAndWrapInDoubleQuote)
                            {
                                singleQuoteFixed = singleQuoteFixed.Replace("\\", "\\\\").Replace("\"", "\\\"");
                            }

                            stringWithKeys = stringWithKeys.Replace(origValue, singleQuote + singleQuoteFixed + singleQuote);
                            break;
                        case DynamicItemDataFormatType.Date:
                            stringWithKeys = stringWithKeys.Replace(origValue, singleQuote + Convert.ToDateTime(itemValue, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd") + singleQuote);
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            stringWithKeys = stringWithKeys.Replace(origValue, Convert.ToDouble(itemValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                            break;
                    }
                }
            }

            // Dbds syntax with type
            var dbdsDynamicItemDataRegex = new Regex(RegExDbdsPattern, RegexOptions.IgnoreCase);
            // Runs after both item passes, because this pattern would also match item keywords
            // still left in the string.
            var dbdsDynamicItemDataMatches = dbdsDynamicItemDataRegex.Matches(stringWithKeys);
            if (dbdsDynamicItemDataMatches.Count > 0)
            {
                for (int i = 0; i < dbdsDynamicItemDataMatches.Count; i++)
                {
                    var match = dbdsDynamicItemDataMatches[i];
                    var origValue = match.Value;

                    var table = match.Groups["table"].Value;
                    var field = match.Groups["field"].Value;
                    var type = match.Groups["type"].Value.ToUpperInvariant();

                    DynamicItemDataFormatType formatType;
                    switch (type)
                    {
                        case "CURRENCY":
                            formatType = DynamicItemDataFormatType.Currency;
                            break;
                        case "NUMBER":
                            formatType = DynamicItemDataFormatType.Number;
                            break;
                        case "DATE":
                            formatType = DynamicItemDataFormatType.Date;
                            break;
                        default:
                            formatType = DynamicItemDataFormatType.String;
                            break;
                    }

                    // With an explicit type, GetDatasourceValue returns without changing
                    // formatType.
                    var itemValue = GetDatasourceValue(eventForm, table, field, ref formatType);

                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            var singleQuoteFixed = itemValue.ToString();
                            if (style == DynamicItemDataOutputStyle.SqlStyle)
                            {
                                singleQuoteFixed = singleQuoteFixed.Replace("'", "''"); // Escape single quotes.. If string value is ITEM'S then output should be: 'ITEM''S'
                            }
                            else if (style == DynamicItemDataOutputStyle.EscapeEmbeddedDoubleQuoteAndWrapInDoubleQuote)
                            {
                                singleQuoteFixed = singleQuoteFixed.Replace("\\", "\\\\").Replace("\"", "\\\"");
                            }

                            stringWithKeys = stringWithKeys.Replace(origValue, singleQuote + singleQuoteFixed + singleQuote);
                            break;
                        case DynamicItemDataFormatType.Date:
                            stringWithKeys = stringWithKeys.Replace(origValue, singleQuote + Convert.ToDateTime(itemValue, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd") + singleQuote);
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            stringWithKeys = stringWithKeys.Replace(origValue, Convert.ToDouble(itemValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                            break;
                    }
                }
            }

            // Dbds syntax without type
            var dbdsWithoutTypeDynamicItemDataRegex = new Regex(RegExDbdsPatternWithoutType, RegexOptions.IgnoreCase);
            // Untyped keywords have no type group, so type is always empty and starts as
            // NotDefined. GetDatasourceValue then sets formatType from the field's declared type:
            // a date field comes out as a quoted date, and an integer field as an unquoted number.
            var dbdsWithoutTypeDynamicItemDataMatches = dbdsWithoutTypeDynamicItemDataRegex.Matches(stringWithKeys);
            if (dbdsWithoutTypeDynamicItemDataMatches.Count > 0)
            {
                for (int i = 0; i < dbdsWithoutTypeDynamicItemDataMatches.Count; i++)
                {
                    var match = dbdsWithoutTypeDynamicItemDataMatches[i];
                    var origValue = match.Value;

                    var table = match.Groups["table"].Value;
                    var field = match.Groups["field"].Value;
                    var type = match.Groups["type"].Value.ToUpperInvariant();

                    DynamicItemDataFormatType formatType;
                    switch (type)
                    {
                        case "":
                            formatType = DynamicItemDataFormatType.NotDefined;
                            break;
                        case "CURRENCY":
                            formatType = DynamicItemDataFormatType.Currency;
                            break;
                        case "NUMBER":
                            formatType = DynamicItemDataFormatType.Number;
                            break;
                        case "DATE":
                            formatType = DynamicItemDataFormatType.Date;
                            break;
                        default:
                            formatType = DynamicItemDataFormatType.String;
                            break;
                    }

                    var itemValue = GetDatasourceValue(eventForm, table, field, ref formatType);

                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.NotDefined:
                            // A keyword still NotDefined is skipped and left in the text;
                            // `continue` moves to the next match.
                            continue;
                        case DynamicItemDataFormatType.String:
                            var singleQuoteFixed = itemValue.ToString();
                            if (style == DynamicItemDataOutputStyle.SqlStyle)
                            {
                                singleQuoteFixed = singleQuoteFixed.Replace("'", "''"); // Escape single quotes.. If string value is ITEM'S then output should be: 'ITEM''S'
                            }
                            else if (style == DynamicItemDataOutputStyle.EscapeEmbeddedDoubleQuoteAndWrapInDoubleQuote)
                            {
                                singleQuoteFixed = singleQuoteFixed.Replace("\\", "\\\\").Replace("\"", "\\\"");
                            }

                            stringWithKeys = stringWithKeys.Replace(origValue, singleQuote + singleQuoteFixed + singleQuote);
                            break;
                        case DynamicItemDataFormatType.Date:
                            stringWithKeys = stringWithKeys.Replace(origValue, singleQuote + Convert.ToDateTime(itemValue, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd") + singleQuote);
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            stringWithKeys = stringWithKeys.Replace(origValue, Convert.ToDouble(itemValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                            break;
                    }
                }
            }

            // NEWID syntax
            stringWithKeys = ReplaceNewId(stringWithKeys, formDataObjectKey);

            return stringWithKeys;
        }


        /// <summary>
        /// Acts only when `$[NEWID]` is present and a key is given. A B1FormDataEvent built around
        /// the key parses it through its GetObjectKeyAs methods. Field names are searched in the
        /// key case-insensitively in the listed order, and the first one found decides the parser;
        /// if none is found or the value is empty, the keyword stays.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private static string ReplaceNewId(string stringWithKeys, string formDataObjectKey)
        {
            if (Regex.IsMatch(stringWithKeys, @"\$\[NEWID\]", RegexOptions.IgnoreCase) && !string.IsNullOrEmpty(formDataObjectKey))
            {
                var data = new B1FormDataEvent(false, false, BoEventTypes.et_ALL_EVENTS, String.Empty, String.Empty, formDataObjectKey, String.Empty, false);
                string valueToInsert = null; // Just in case it remains null.

                // A key that contains both DocEntry and CardCode resolves as DocEntry, because
                // DocEntry is tested first.
                if (formDataObjectKey.ToUpperInvariant().Contains("DocEntry".ToUpperInvariant()))
                {
                    valueToInsert = data.GetObjectKeyAsDocEntry().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("JdtNum".ToUpperInvariant()))
                {
                    valueToInsert = data.GetObjectKeyAsJdtNum().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("AbsoluteEntry".ToUpperInvariant()))
                {
                    valueToInsert = data.GetObjectKeyAsAbsoluteEntry().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("CardCode".ToUpperInvariant()))
                {
                    // CardCode and ItemCode are returned as strings; the other parsers return
                    // values that are converted with ToString.
                    valueToInsert = data.GetObjectKeyAsCardCode();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("ItemCode".ToUpperInvariant()))
                {
                    valueToInsert = data.GetObjectKeyAsItemCode();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("EmployeeID".ToUpperInvariant()))
                {
                    valueToInsert = data.GetObjectKeyAsEmployeeId().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("EquipmentCardNum".ToUpperInvariant()))
                {
                    valueToInsert = data.GetObjectKeyAsCustomerEquipmentCardId().ToString();
                }

                else if (formDataObjectKey.ToUpperInvariant().Contains("ContractID".ToUpperInvariant()))
                {
                    valueToInsert = data.GetObjectKeyAsServiceContractId().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("SolutionCode".ToUpperInvariant()))
                {
                    valueToInsert = data.GetObjectKeyAsSolutionKnowledgeBaseId().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("ContactCode".ToUpperInvariant()))
                {
                    // A key containing ContactCode is parsed as an activity code.
                    valueToInsert = data.GetObjectKeyAsActivityCode().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("OpprId".ToUpperInvariant()))
                {
                    valueToInsert = data.GetObjectKeyAsSalesOpportunity().ToString();
                }
                // A null or empty value leaves `$[NEWID]` in the string.
                if (!string.IsNullOrEmpty(valueToInsert))
                {
                    // Every occurrence is replaced, in any letter case.
                    stringWithKeys = Regex.Replace(stringWithKeys, @"\$\[NEWID\]", valueToInsert, RegexOptions.IgnoreCase);
                }
            }

            return stringWithKeys;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Looks up the item by UID, wraps it in the matching B1 type and reads its value as the
        /// format type asks. The result starts as an empty string and is returned as is when a
        /// branch has no case for the format type (e.g. NotDefined on a check box). Button, folder,
        /// picture, static text and button-combo items return their value whatever the format type,
        /// so the caller converts that text afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static object GetItemValue(B1Form eventForm, string itemUid, string columnUid, int row, DynamicItemDataFormatType formatType)
        {
            object result = string.Empty;
            var item = eventForm.Items[itemUid];
            var itemType = item.Type;
            switch (itemType)
            {
                case BoFormItemTypes.it_ACTIVE_X:
                    // ActiveX, linked button, rectangle and unknown item types throw, and the
                    // exception reaches the caller of the replace method.
                    throw new Exception("Item chosen was a Active X (Not supported item type)");
                case BoFormItemTypes.it_BUTTON:
                    var Button = new B1Button(item.InnerItem, item.InnerForm);
                    result = Button.Caption;
                    break;
                case BoFormItemTypes.it_CHECK_BOX:
                    var checkBox = new B1CheckBox(item.InnerItem, item.InnerForm);
                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            // Checked gives "Y" and unchecked gives "N" for String output.
                            result = checkBox.Checked ? "Y" : "N";
                            break;
                        case DynamicItemDataFormatType.Number:
                            // Number returns 1 when the check box is checked and 0 when it is
                            // not.
                            result = checkBox.Checked ? 1 : 0;
                            break;
                        case DynamicItemDataFormatType.Date:
                        case DynamicItemDataFormatType.Currency:
                            // Date and Currency are refused for check boxes by throwing.
                            throw new Exception("Item chosen was a combobox (Can't be converted to a Date or a float)");
                    }
                    break;
                case BoFormItemTypes.it_COMBO_BOX:
                    var comboBox = new B1ComboBox(item.InnerItem, item.InnerForm);
                    // Selected is null when nothing is chosen; String then gives "" and Number
                    // gives 0.
                    var combovalidvalue = comboBox.Selected;
                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            result = combovalidvalue != null ? combovalidvalue.Value : string.Empty;
                            break;
                        case DynamicItemDataFormatType.Number:
                            // Convert.ToInt32 needs whole-number text: "2" gives 2, while "1.5" or
                            // non-numeric text throws.
                            result = combovalidvalue != null ? Convert.ToInt32(combovalidvalue.Value) : 0;
                            break;
                        case DynamicItemDataFormatType.Date:
                        case DynamicItemDataFormatType.Currency:
                            throw new Exception("Item chosen was a combobox (Can't be converted to a Date or a float)");
                    }
                    break;
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    {
                        var editText = new B1EditText(item.InnerItem, item.InnerForm);
                        switch (formatType)
                        {
                            case DynamicItemDataFormatType.String:
                                result = editText.Value;
                                break;
                            case DynamicItemDataFormatType.Date:
                                if (editText.Value != string.Empty)
                                {
                                    // ValueAsDateTime is used only when there is text; an empty
                                    // box falls to the fixed base date below.
                                    result = editText.ValueAsDateTime;
                                }
                                else
                                {
                                    result = new DateTime(1899, 12, 30); // 0 time in SBO
                                }
                                break;
                            case DynamicItemDataFormatType.Number:
                            case DynamicItemDataFormatType.Currency:
                                string value = editText.Value;
                                if (value != string.Empty)
                                {
                                    // Strips codes and normalises separators, e.g. "EUR 1.234,56"
                                    // becomes "1234.56" for a company that uses ',' as decimal
                                    // separator.
                                    value = RemoveSymbolsCodesAndFixDecimalAndSeperators(value);

                                    result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    result = 0d;
                                }
                                break;
                        }
                    }
                    break;
                case BoFormItemTypes.it_FOLDER:
                    var folder = new B1Folder(item.InnerItem, item.InnerForm);
                    result = folder.Caption;
                    break;
                case BoFormItemTypes.it_GRID:
                    {
                        if (row == -1)
                        {
                            // We assume that the first row is wanted if row was set to -1 in the incoming function
                            row = 0;
                        }
                        // The grid's DataTable is read through a data table row index, not through
                        // the visual row.
                        var grid = new B1Grid(item.InnerItem, item.InnerForm);
                        var gridData = grid.DataTable;
                        // If there is a collapse level, move on to the first leaf row
                        if (grid.CollapseLevel > 0)
                        {
                            // With a collapse level, visual rows include group rows. The index
                            // moves forward until it reaches a leaf, e.g. from a group row 0 to
                            // row 1.
                            while (!grid.Rows.IsLeaf(row))
                                row++;
                        }
                        // Maps the visual grid row to its DataTable row, because grouping can make
                        // the two differ.
                        var rowDataTableIndex = grid.GetDataTableRowIndex(row);

                        switch (formatType)
                        {
                            case DynamicItemDataFormatType.String:
                                result = gridData.GetValueAsString(columnUid, rowDataTableIndex);
                                break;
                            case DynamicItemDataFormatType.Date:
                                // GetValueAsDateTime already returns a date; Convert.ToDateTime
                                // passes it through.
                                result = Convert.ToDateTime(gridData.GetValueAsDateTime(columnUid, rowDataTableIndex));
                                break;
                            case DynamicItemDataFormatType.Number:
                            case DynamicItemDataFormatType.Currency:
                                // The cell is read as text and stripped of codes before the
                                // invariant parse.
                                result = Convert.ToDouble(RemoveSymbolsCodesAndFixDecimalAndSeperators(gridData.GetValueAsString(columnUid, rowDataTableIndex)), CultureInfo.InvariantCulture);
                                break;
                        }
                        break;
                    }
                case BoFormItemTypes.it_LINKED_BUTTON:
                    throw new Exception("Item chosen was a linked button (Not supported item type)");
                case BoFormItemTypes.it_MATRIX:
                    {
                        if (row == -1 || row == 0)
                        {
                            // This is because matrix have row 1 as first row
                            // We assume that the first row is wanted
                            row = 1;
                        }
                        var matrix = new B1Matrix(item.InnerItem, item.InnerForm);
                        // Matrix cells are always read as text and converted below by format type.
                        var value = matrix.Columns[columnUid].GetValueAsString(row);
                        switch (formatType)
                        {
                            case DynamicItemDataFormatType.String:
                                result = value;
                                break;
                            case DynamicItemDataFormatType.Date:
                                // Date cells are expected as eight digits in year-month-day order;
                                // an empty cell gives DateTime.MinValue.
                                result = value != string.Empty ? DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture) : DateTime.MinValue;
                                break;
                            case DynamicItemDataFormatType.Number:
                            case DynamicItemDataFormatType.Currency:

                                string valueParsed = value;
                                valueParsed = RemoveSymbolsCodesAndFixDecimalAndSeperators(valueParsed);

                                try
                                {
                                    // An empty cell gives 0. A parse failure is rethrown with the
                                    // text that was parsed in the message.
                                    result = valueParsed != string.Empty ? Convert.ToDouble(valueParsed, CultureInfo.InvariantCulture) : 0d;
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(string.Format("Error converting: '{0}' to float: {1}", valueParsed, ex.Message));
                                }
                                break;
                        }
                        break;
                    }
                case BoFormItemTypes.it_OPTION_BUTTON:
                    var optionBtn = new B1OptionBtn(item.InnerItem, item.InnerForm);
                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            // The value comes from the option button's bound data source, not from
                            // its caption; Number reads it as a double.
                            result = optionBtn.GetDataSourceValueAsString();
                            break;
                        case DynamicItemDataFormatType.Number:
                            result = optionBtn.GetDataSourceValueAsDouble();
                            break;
                        case DynamicItemDataFormatType.Date:
                        case DynamicItemDataFormatType.Currency:
                            throw new Exception("Item chosen was a Optionbutton (Can't be converted to a Date or a float)");
                    }
                    break;
                case BoFormItemTypes.it_PANE_COMBO_BOX:
                    var paneComboBox = new B1PaneComboBox(item.InnerItem, item.InnerForm);
                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            // Reads the selected entry's value; Number converts it with
                            // Convert.ToInt32.
                            result = paneComboBox.Selected.Value;
                            break;
                        case DynamicItemDataFormatType.Number:
                            result = Convert.ToInt32(paneComboBox.Selected.Value);
                            break;
                        case DynamicItemDataFormatType.Date:
                        case DynamicItemDataFormatType.Currency:
                            throw new Exception("Item chosen was a PaneCombobox (Can't be converted to a Date or a float)");
                    }
                    break;
                case BoFormItemTypes.it_PICTURE:
                    var picture = new B1PictureBox(item.InnerItem, item.InnerForm);
                    // The Picture property is returned as the item's value.
                    result = picture.Picture;
                    break;
                case BoFormItemTypes.it_RECTANGLE:
                    throw new Exception("Item chosen was a rectangle (Not supported item type)");
                case BoFormItemTypes.it_STATIC:
                    var staticItem = new B1StaticText(item.InnerItem, item.InnerForm);
                    // A static text item yields its caption, so a caption of "12.5" read as NUMBER
                    // is output as 12.5 by the caller.
                    result = staticItem.Caption;
                    break;
                case BoFormItemTypes.it_BUTTON_COMBO:
                    var paneButtonCombo = new B1ButtonCombobox(item.InnerItem, item.InnerForm);
                    // A button combo yields its SelectedValue.
                    result = paneButtonCombo.SelectedValue;
                    break;
                default:
                    // The item type is included in the message.
                    throw new Exception("Unknown itemtype: " + itemType);
            }
            return result;
        }


        /// <summary>
        /// The table name is upper-cased before the lookup, so `$[t1.F]` reads data source "T1";
        /// the field name is used as written. Explicit types choose a getter directly. Any other
        /// type, including NotDefined, is inferred from the field's declared type and written back
        /// through formatType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static object GetDatasourceValue(B1Form eventForm, string table, string field, ref DynamicItemDataFormatType formatType)
        {
            var dbds = eventForm.DBDatasources[table.ToUpperInvariant()];

            // An explicit type decides which getter is used. Number and Currency both read the
            // field as a double; Number reads an empty value as 0.
            switch (formatType)
            {
                case DynamicItemDataFormatType.String:
                    // String returns the field text without conversion.
                    return dbds.GetValueAsString(field);
                case DynamicItemDataFormatType.Number:
                    return dbds.GetValueAsString(field) != string.Empty ? dbds.GetValueAsDouble(field) : 0d;
                case DynamicItemDataFormatType.Date:
                    return dbds.GetValueAsDateTime(field);
                case DynamicItemDataFormatType.Currency:
                    // Currency reads the double directly, without the empty check that Number has.
                    return dbds.GetValueAsDouble(field);
                default:
                    // The field's declared type decides the result: a date field gives Date, a
                    // float or integer field gives Number, and any other field gives String.
                    switch (dbds.Fields.Item(field).Type)
                    {
                        case BoFieldsType.ft_Date:
                            formatType = DynamicItemDataFormatType.Date;
                            return dbds.GetValueAsDateTime(field);
                        case BoFieldsType.ft_Float:
                            formatType = DynamicItemDataFormatType.Number;
                            return dbds.GetValueAsDouble(field);
                        case BoFieldsType.ft_Integer:
                            formatType = DynamicItemDataFormatType.Number;
                            return dbds.GetValueAsInteger(field);
                        default:
                            formatType = DynamicItemDataFormatType.String;
                            return dbds.GetValueAsString(field);
                    }
            }
        }


        /// <summary>
        /// Separators are normalised only when RemoveSymbolCodes actually removed a code; text
        /// without a code passes through unchanged. Example with ',' as decimal and '.' as
        /// thousands separator: "EUR 1.234,56-" becomes "1.234,56-", then "1234,56-", then
        /// "1234.56-", and finally "-1234.56".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static string RemoveSymbolsCodesAndFixDecimalAndSeperators(string value)
        {
            bool replaced;
            value = RemoveSymbolCodes(value, out replaced);

            if (replaced)
            {
                // The company separator settings come from the static cache, which reads them only
                // once.
                var numberSeperatorData = NumberSeperatorController.GetNumberSeperatorData();

                // Remove thousand seperator
                if (!string.IsNullOrEmpty(numberSeperatorData.ThousandSeperator))
                {
                    // Every thousands separator is removed. A stored separator of "\a" is removed
                    // as a space instead.
                    value = value.Replace(numberSeperatorData.ThousandSeperator != "\a" ? numberSeperatorData.ThousandSeperator : " ", string.Empty);
                }

                // DotNet decimal seperator is .
                if (numberSeperatorData.DecimalSeperator != ".")
                {
                    // Thousands separators are removed before the decimal separator becomes '.',
                    // so when the thousands separator is '.', the new decimal point is not
                    // stripped.
                    value = value.Replace(numberSeperatorData.DecimalSeperator, ".");
                }
            }

            // Prepend a minus
            if (value.EndsWith("-"))
            {
                value = value.Substring(0, value.Length - 1);
                value = "-" + value;
            }

            return value;
        }


        /// <summary>
        /// Same stripping without reporting whether anything was removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static string RemoveSymbolCodes(string value)
        {
            bool replaced;
            return RemoveSymbolCodes(value, out replaced);
        }

        // Values can be formatted es en-US.BG
        // but number separator data is in this case: en-US.0
        // therefore the value should be converted to 100.332,21

        [MethodImpl(MethodImplOptions.NoInlining)]

        public static string RemoveSymbolCodes(string value, out bool replaced)
        {
            // Removes at most one code: the first currency code found, otherwise the first weight
            // unit, otherwise the first length or volume unit. The separator data is used only to
            // keep unit displays that equal a separator from being stripped. The out flag tells
            // the caller whether separators still need normalising.
            var numberSeperatorData = NumberSeperatorController.GetNumberSeperatorData();

            // Remove currency codes
            var currencies = Currencies.GetCurrencies().OrderByDescending(x => x.CurrencyCode.Length).ToList();
            replaced = false;
            int z = 0;
            // The `!replaced` condition stops this loop at the first hit. It also stops the weight
            // and length loops, so after a currency hit no unit is checked.
            while (!replaced && z < currencies.Count)
            {
                var currencyCode = currencies[z].CurrencyCode;

                // Contains is case-sensitive, and Replace removes every occurrence of the code
                // found.
                if (value.Contains(currencyCode))
                {
                    replaced = true;
                    value = value.Replace(currencyCode, string.Empty);
                }

                z++;
            }

            // Remove weight symbol codes
            var weights = B1WeightHelper.GetWeightData().OrderByDescending(x => x.UnitDisplay.Length).ToList();
            z = 0;
            while (!replaced && z < weights.Count)
            {
                var weightCode = weights[z].UnitDisplay;

                // Empty unit displays and units equal to the decimal or thousands separator are
                // skipped; a unit shown as "." would otherwise strip decimal points.
                if (value.Contains(weightCode) && weightCode != numberSeperatorData.DecimalSeperator && weightCode != numberSeperatorData.ThousandSeperator && !string.IsNullOrEmpty(weightCode))
                {
                    replaced = true;
                    value = value.Replace(weightCode, string.Empty);
                }

                z++;
            }

            // Remove length symbol codes
            var lengths = B1LengthAndVolumeHelper.GetLengthData().OrderByDescending(x => x.UnitDisplay.Length).ToList();
            z = 0;
            while (!replaced && z < lengths.Count)
            {
                var lengthUnitDisplay = lengths[z].UnitDisplay;

                if (value.Contains(lengthUnitDisplay) && lengthUnitDisplay != numberSeperatorData.DecimalSeperator && lengthUnitDisplay != numberSeperatorData.ThousandSeperator && !string.IsNullOrEmpty(lengthUnitDisplay))
                {
                    replaced = true;
                    value = value.Replace(lengthUnitDisplay, string.Empty);
                }

                // The same entry's volume display is checked in the same pass, so one entry can
                // strip both its length and volume displays.
                lengthUnitDisplay = lengths[z].VolDisplay;

                // Remove volume symbol codes
                if (value.Contains(lengthUnitDisplay) && lengthUnitDisplay != numberSeperatorData.DecimalSeperator && lengthUnitDisplay != numberSeperatorData.ThousandSeperator && !string.IsNullOrEmpty(lengthUnitDisplay))
                {
                    replaced = true;
                    value = value.Replace(lengthUnitDisplay, string.Empty);
                }

                z++;
            }

            // Trimming drops the space left behind, e.g. "EUR 12" becomes "12".
            value = value.Trim();

            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        public static string GetCurrencyFromFieldWithCurrencyAndAmount(string value)
        {
            // Longest codes come first, so with codes "AB" and "ABC" the value "ABC 10" returns
            // "ABC". The result is an empty string when no code is found.
            List<B1Currency> currencies = Currencies.GetCurrencies().OrderByDescending(x => x.CurrencyCode.Length).ToList();
            bool replaced = false;
            string result = string.Empty;
            for (int i = 0; !replaced && i < currencies.Count; i++)
            {
                var currencyCode = currencies[i].CurrencyCode;

                if (value.Contains(currencyCode))
                {
                    result = currencyCode;
                    replaced = true;
                }
            }

            return result;
        }

        #region public static void GetItemColumnAndTypeByKeyword(string input, out string originalvalue, out string item, out string column, out string type)

        /// <summary>
        /// Same parsing, with the row segment discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static void GetItemColumnAndTypeByKeyword(string input, out string originalvalue, out string item, out string column, out string type)
        {
            string row;
            GetItemColumnAndTypeByKeyword(input, out originalvalue, out item, out column, out type, out row);
        }

        #endregion

        #region public static void GetItemColumnAndTypeByKeyword(string input, out string originalvalue, out string item, out string column, out string type, out string row)

        /// <summary>
        /// Only the first match is used, and the extended form is tried before the plain one. Type
        /// and row are upper-cased, while item and column keep their case. `$[$38.1.number.last]`
        /// gives item "38", column "1", type "NUMBER" and row "LAST". With no match, every out
        /// value is an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static void GetItemColumnAndTypeByKeyword(string input, out string originalvalue, out string item, out string column, out string type, out string row)
        {
            originalvalue = string.Empty;
            item = string.Empty;
            column = string.Empty;
            type = string.Empty;
            row = string.Empty;

            // Extended item syntax (with row)
            var itaDynamicItemDataRegex = new Regex(RegExItemPatternExtended, RegexOptions.IgnoreCase);
            // The extended pattern must be tried first, because the plain pattern cannot match a
            // keyword with a row segment.
            var itaDynamicItemDataMatches = itaDynamicItemDataRegex.Matches(input);
            if (itaDynamicItemDataMatches.Count > 0)
            {
                var match = itaDynamicItemDataMatches[0];
                originalvalue = match.Value;

                item = match.Groups["item"].Value;
                column = match.Groups["col"].Value;
                type = match.Groups["type"].Value.ToUpperInvariant();
                row = match.Groups["row"].Value.ToUpperInvariant();
            }
            else
            {
                // Item syntax
                var dynamicItemDataRegex = new Regex(RegExItemPattern, RegexOptions.IgnoreCase);
                var dynamicItemDataMatches = dynamicItemDataRegex.Matches(input);
                if (dynamicItemDataMatches.Count > 0)
                {
                    var match = dynamicItemDataMatches[0];
                    originalvalue = match.Value;

                    item = match.Groups["item"].Value;
                    column = match.Groups["col"].Value;
                    type = match.Groups["type"].Value.ToUpperInvariant();
                }
            }
        }
        #endregion

        #region public static void GetTableFieldAndTypeByKeyword(string input, out string dbdsOrg, out string dbdsTable, out string dbdsField, out string dbdsType)

        /// <summary>
        /// Tries the typed data-source form first, then the untyped one; only the first match is
        /// used. An untyped match leaves dbdsType empty, because that pattern has no type group.
        /// With no match, every out value is an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static void GetTableFieldAndTypeByKeyword(string input, out string dbdsOrg, out string dbdsTable, out string dbdsField, out string dbdsType)
        {
            dbdsOrg = string.Empty;
            dbdsTable = string.Empty;
            dbdsField = string.Empty;
            dbdsType = string.Empty;

            // Check for Dbds pattern with type
            var dynamicItemDataRegex = new Regex(RegExDbdsPattern, RegexOptions.IgnoreCase);
            var dynamicItemDataMatches = dynamicItemDataRegex.Matches(input);
            if (dynamicItemDataMatches.Count > 0)
            {
                var match = dynamicItemDataMatches[0];
                dbdsOrg = match.Value;

                dbdsTable = match.Groups["table"].Value;
                dbdsField = match.Groups["field"].Value;
                dbdsType = match.Groups["type"].Value.ToUpperInvariant();
            }
            else
            {
                // Check for Dbds pattern without type
                var dynamicItemDataWithoutTypeRegex = new Regex(RegExDbdsPatternWithoutType, RegexOptions.IgnoreCase);
                var dynamicItemDataWithoutTypeMatches = dynamicItemDataWithoutTypeRegex.Matches(input);
                if (dynamicItemDataWithoutTypeMatches.Count > 0)
                {
                    var match = dynamicItemDataWithoutTypeMatches[0];
                    dbdsOrg = match.Value;

                    dbdsTable = match.Groups["table"].Value;
                    dbdsField = match.Groups["field"].Value;
                    dbdsType = match.Groups["type"].Value.ToUpperInvariant();
                }
            }
        }
        #endregion

        #region NumberSeperatorController

        /// <summary>
        /// Caches the company's decimal and thousands separators in a static field for the life of
        /// the process; nothing here clears the cache, so a later change in company settings is not
        /// seen.
        /// </summary>
        private static class NumberSeperatorController
        {
            // Number seperator stuff

            private static NumberSeperatorData _cachedNumberSeperatorData;


            [MethodImpl(MethodImplOptions.NoInlining)]

            public static NumberSeperatorData GetNumberSeperatorData()
            {
                // The first call reads the settings from company info and stores them through the
                // `??` assignment; later calls return the stored object.
                return _cachedNumberSeperatorData ?? (_cachedNumberSeperatorData = GetFromDatabase());
            }


            [MethodImpl(MethodImplOptions.NoInlining)]

            private static NumberSeperatorData GetFromDatabase()
            {
                // The decimal separator and thousands separator are taken from the company info.
                var data = B1CompanyInfo.GetCompanyInfo().DecimalAndSeparators;

                return new NumberSeperatorData(data.DecimalSeperator, data.ThousandsSeparator);
            }
        }

        #endregion

        #region NumberSeperatorData

        /// <summary>
        /// An immutable pair of separators: the private setters are assigned only in the
        /// constructor.
        /// </summary>
        private class NumberSeperatorData
        {
            public NumberSeperatorData(string decimalSeperator, string thousandSeperator)
            {
                DecimalSeperator = decimalSeperator;
                ThousandSeperator = thousandSeperator;
            }

            public string DecimalSeperator
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;

                [MethodImpl(MethodImplOptions.NoInlining)]
                private set;
            }

            public string ThousandSeperator
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;

                [MethodImpl(MethodImplOptions.NoInlining)]
                private set;
            }
        }

        #endregion
        #endregion
    }
}
