/*
 * Builds C# mapping code from SAP Business One forms and shows validation messages to the user.
 * UiItemToDatabaseFieldMapper opens a fixed list of menus one at a time, reads the item aliases of
 * each active form through its resource form info, and joins the results into one block of source
 * text. ValidationResult collects ValidationResultEntry objects in a list. ValidationResultHelper
 * turns such a result into a single status bar or message box line, or fills a grid on a form that
 * is loaded from saved XML or built and saved on first use. DatabaseFieldInformation is a plain
 * table and field pair.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;

namespace SBO.Businesslogic
{
    public static partial class UiItemToDatabaseFieldMapper
    {
        /// <summary>
        /// Emits one generated region per menu UID, in the order shown. Each GetData call opens a
        /// menu and reads whatever form then becomes active, so the calls run one after another on
        /// the UI and depend on each menu opening its own form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GenerateDataForNewVersionOfGetInformationMethod()
        {
            var sb = new StringBuilder();

            sb.Append(GetData("2055").ToString());
            sb.Append(GetData("2051").ToString());
            sb.Append(GetData("2071").ToString());
            sb.Append(GetData("2053").ToString());
            sb.Append(GetData("2050").ToString());
            sb.Append(GetData("2049").ToString());
            sb.Append(GetData("2052").ToString());
            sb.Append(GetData("2309").ToString());
            sb.Append(GetData("2317").ToString());
            sb.Append(GetData("2306").ToString());
            sb.Append(GetData("2307").ToString());
            sb.Append(GetData("2308").ToString());
            sb.Append(GetData("2305").ToString());
            sb.Append(GetData("39698").ToString());
            sb.Append(GetData("2561").ToString());
            sb.Append(GetData("2563").ToString());
            sb.Append(GetData("3587").ToString());
            sb.Append(GetData("3591").ToString());
            sb.Append(GetData("3585").ToString());
            sb.Append(GetData("3589").ToString());
            sb.Append(GetData("2566").ToString());
            sb.Append(GetData("2817").ToString());
            sb.Append(GetData("2818").ToString());
            sb.Append(GetData("3073").ToString());
            sb.Append(GetData(ID.Mainmenu.Inventory.PickAndPack.PickList).ToString());
            sb.Append(GetData("4369").ToString());
            sb.Append(GetData("4353").ToString());
            sb.Append(GetData("3079").ToString());
            sb.Append(GetData("3078").ToString());
            sb.Append(GetData("3080").ToString());
            sb.Append(GetData("1540").ToString());
            sb.Append(GetData("3590").ToString());

            // The combined text is meant to be pasted into code that already has a dictionary
            // called data, since every generated block calls data.Add and none of them declares
            // it.
            return sb.ToString();
        }

        /// <summary>
        /// Returns C# text for one form: a region named after the form type and title, a dictionary
        /// literal mapping item UIDs to aliases, and a line that adds that dictionary under the
        /// table name ID.Table.GetFromFormType gives for the form type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StringBuilder GetData(string menuUid)
        {
            // Keyed by item UID. The first alias seen for a UID is kept, and later duplicates are
            // ignored by the ContainsKey check.
            var data = new Dictionary<string, string>();

            // Activate menu
            B1MenuItem.ActivateMenuItem(menuUid);
            // Relies on ActivateMenuItem leaving the newly opened form active. Otherwise the
            // mapping is read from whatever form was active before.
            var form = B1Form.ActiveForm;

            var formUid = form.TypeEx;
            // The form info is looked up by form type, the same key used below for the variable
            // name and the table lookup.
            SAPbouiCOM.FormInfo formInfo = Connection.SboApplication.ResourceData.GetFormInfo(formUid);

            // Add mapping (where possible) to dictionary
            ItemCollection items = form.Items;
            for (int i = 0; i < items.Count; i++)
            {
                // Any item whose info or alias lookup throws is skipped silently, so one failing
                // item does not stop the scan. The output simply lacks that item.
                try
                {
                    var itemUid = items[i].UniqueID;
                    var itemAlias = formInfo.GetItemInfo(itemUid, "-1").Alias;
                    // Items with a null or empty alias produce no entry.
                    if (string.IsNullOrEmpty(itemAlias) == false && data.ContainsKey(itemUid) == false)
                    {
                        data.Add(itemUid, itemAlias);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Return code for result
            var sb = new StringBuilder();
            sb.AppendFormat("#region Map{0} - {1}", form.TypeEx, form.Title);
            sb.Append(Environment.NewLine);
            // The variable name is fieldMap plus the form type, so type 42 gives fieldMap42. Two
            // menus that open the same form type produce the same name twice in the output.
            sb.AppendFormat("var fieldMap{0} = new Dictionary<string, string>", formUid);
            sb.Append(Environment.NewLine);
            sb.Append("\t\t\t\t{");
            sb.Append(Environment.NewLine);
            foreach (var item in data)
            {
                // Each pair becomes one initializer line, so UID 4 with alias Name becomes
                // {"4".ToUpperInvariant(), "Name"},. The generated code upper-cases UIDs when it
                // runs, so lookups must use upper-case keys.
                sb.Append("\t\t\t\t\t{\"" + item.Key + "\".ToUpperInvariant(), \"" + item.Value + "\"}," + Environment.NewLine);
            }
            sb.Append("\t\t\t\t};");
            sb.Append(Environment.NewLine);
            sb.AppendFormat("\t\t\tdata.Add(\"{0}\".ToUpperInvariant(), fieldMap{1});", ID.Table.GetFromFormType(formUid), formUid);
            sb.Append(Environment.NewLine);
            // The format string has no placeholders, so it is appended as written, followed by a
            // blank line that separates regions.
            sb.AppendFormat("#endregion" + Environment.NewLine + Environment.NewLine);

            return sb;
        }
    }

    /// <summary>
    ///     Maintains information about a database field
    /// </summary>
    public class DatabaseFieldInformation
    {
        #region Constructor and destructor


        [MethodImpl(MethodImplOptions.NoInlining)]
        public DatabaseFieldInformation(string table, string field)
        {
            Table = table;
            Field = field;
        }

        #endregion

        #region Properties


        /// <summary>
        /// Set only by the constructor, so an instance keeps its table and field for its whole
        /// lifetime.
        /// </summary>
        public string Table { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public string Field { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        #endregion
    }

    public static class ValidationResultHelper
    {
        #region Nested type: DisplayType

        /// <summary>
        /// DisplaySimpleResult switches on values 1 to 4. The aliases below share those values and
        /// so take the same branches: Error and StatusBar show a status bar error, and Dialog shows
        /// a message box.
        /// </summary>
        public enum DisplayType
        {
            StatusbarError = 1,
            StatusbarWarning = 2,
            StatusbarSuccess = 3,
            Messagebox = 4,

            // Names the parts use for the same displays.
            Notification = StatusbarError,
            StatusBar = StatusbarError,
            Error = StatusbarError,
            Dialog = Messagebox,
            MessageBoxErrorOnError = Messagebox,
        }

        #endregion

        #region Methods


        /// <summary>
        /// Uses no prefix, no suffix and the default "[M] " format.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DisplaySimpleResult(DisplayType displayType, IValidationResult result)
        {
            DisplaySimpleResult(displayType, result, null, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DisplaySimpleResult(DisplayType displayType, IValidationResult result, string resultPrefix, string resultSuffix)
        {
            DisplaySimpleResult(displayType, result, resultPrefix, resultSuffix, null);
        }

        /// <summary>
        /// Builds one line of text from an optional prefix, each entry's message passed through
        /// format, and an optional suffix, after dropping one trailing separator. It then shows the
        /// line the way displayType picks. Example: prefix "Errors", entries "A" and "B", suffix
        /// "Check" and the default format give "Errors: [A] [B]. Check".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DisplaySimpleResult(DisplayType displayType, IValidationResult result, string resultPrefix, string resultSuffix, string format)
        {
            if (resultPrefix == null) resultPrefix = string.Empty;
            if (resultSuffix == null) resultSuffix = string.Empty;
            // Every capital M in format is replaced by the message, so format "M, " with entries A
            // and B yields "A, B, " before trimming.
            if (format == null) format = "[M] ";

            // A prefix or suffix that ends in a newline keeps its whitespace, so the line break
            // survives. Any other prefix or suffix has surrounding spaces removed.
            if (resultPrefix.EndsWith(Environment.NewLine) == false) resultPrefix = resultPrefix.Trim();
            if (resultSuffix.EndsWith(Environment.NewLine) == false) resultSuffix = resultSuffix.Trim();

            var displayResult = string.Empty;
            if (string.IsNullOrEmpty(resultPrefix) == false)
            {
                displayResult += string.Format("{0}", resultPrefix);
                if (resultPrefix.EndsWith(Environment.NewLine) == false)
                {
                    // Adds ": " unless the prefix already ends with a colon, in which case only a
                    // space is added, so "Errors:" becomes "Errors: ".
                    displayResult += string.Format(resultPrefix.EndsWith(":") == false ? ": " : " ");
                }
            }
            // An empty result adds nothing, so the text is just the prefix and suffix. A null
            // result throws here.
            foreach (var re in result.GetResultEntries())
            {
                var msg = format.Replace("M", re.Message);
                // The replaced text is appended as it is, so braces in a message are shown literally.
                displayResult += msg;
            }

            // Continuing the "M, " example, "A, B, " trims to "A, B," and the check below drops
            // the last comma, giving "A, B".
            displayResult = displayResult.TrimEnd();
            if (displayResult.EndsWith(",") || displayResult.EndsWith("-") || displayResult.EndsWith("=") || displayResult.EndsWith("_") || displayResult.EndsWith(";") || displayResult.EndsWith("#") || displayResult.EndsWith("+") || displayResult.EndsWith("|"))
            {
                // A text that is only a separator character, such as ",", is left as it is.
                if (displayResult.Length > 1)
                {
                    displayResult = displayResult.Remove(displayResult.Length - 1, 1);
                }
            }

            if (string.IsNullOrEmpty(resultSuffix) == false)
            {
                // The suffix follows a period and a space.
                displayResult += string.Format(". {0}", resultSuffix);
            }

            switch (displayType)
            {
                case DisplayType.StatusbarError:
                    Notification.StatusbarError(displayResult);
                    break;
                case DisplayType.StatusbarWarning:
                    Notification.StatusbarWarning(displayResult);
                    break;
                case DisplayType.StatusbarSuccess:
                    Notification.StatusbarSuccess(displayResult);
                    break;
                case DisplayType.Messagebox:
                    Notification.MessageBox(displayResult);
                    break;
                // Any numeric value outside 1 to 4 cast to DisplayType ends here.
                default:
                    throw new ArgumentOutOfRangeException("displayType");
            }
        }

        /// <summary>
        /// Shows every entry as a row of a disabled grid on the validation result form, with the
        /// prefix and suffix as static texts above and below. Filling happens inside a freeze, so
        /// the form is not redrawn for each row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DisplaySimpleForm(IValidationResult validationResult, string title, string prefix, string suffix)
        {
            var frm = DesignSimpleForm();
            frm.Title = title;
            using (frm.Freeze())
            {
                frm.StaticTexts[SimpleForm.StaticTexts.Prefix].Caption = prefix;
                frm.StaticTexts[SimpleForm.StaticTexts.Suffix].Caption = suffix;
                B1Grid grid = frm.Grids[SimpleForm.Grids.Data];
                B1DataTable dt = grid.DataTable;
                var count = 0;
                List<IValidationResultEntry> re = validationResult.GetResultEntries();
                // All rows are added at once, and values are then written by the row index count,
                // so row n holds entry n in list order.
                dt.Rows.Add(re.Count);
                foreach (IValidationResultEntry result in re)
                {
                    // Progress is posted for entries 0, 25, 50 and so on, showing 1/N, 26/N, 51/N.
                    // The status bar is cleared once filling ends.
                    if (count%25 == 0)
                    {
                        Notification.StatusbarWarning("{0}/{1}", count + 1, re.Count);
                    }
                    dt.SetValue(SimpleForm.Grids.Columns.Message, count, result.Message);
                    count++;
                }
                grid.EditTextColumns["RowsHeader"].Width = 20;
                B1GridColumnEditText messageColumn = grid.EditTextColumns[SimpleForm.Grids.Columns.Message];
                messageColumn.TitleObject.Sortable = true;
                messageColumn.SetInfo(false, 542, SboTranslation.Message);
                Notification.StatusbarClear();
                frm.Centrer();
            }
        }

        /// <summary>
        /// Reuses the layout saved as XML under SBO_VALIDATIONRESULT whenever GetFromXml finds it.
        /// Only when that returns null is the layout built in code and saved, so later calls load
        /// the saved version. Edits to the code below have no effect while a saved layout exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static B1Form DesignSimpleForm()
        {
            B1Form frm = B1Form.GetFromXml("SBO_VALIDATIONRESULT");
            if (frm == null)
            {
                frm = new B1Form(string.Empty, "SBO_VALIDATIONRESULT", BoFormBorderStyle.fbs_Fixed, 600, 400, true);
                B1StaticText st1 = frm.StaticTexts.Add(SimpleForm.StaticTexts.Prefix, string.Empty, 550);
                B1StaticText st2 = frm.StaticTexts.Add(SimpleForm.StaticTexts.Suffix, string.Empty, 550);
                B1DataTable data = frm.DataTables.Add(SimpleForm.Datatables.Data);
                data.Columns.Add(SimpleForm.Grids.Columns.Message, BoFieldsType.ft_Text, 254);
                B1Grid grid = frm.Grids.Add(SimpleForm.Grids.Data, data, 580, 290, BoMatrixSelect.ms_None);
                grid.Enabled = false;
                st1.Move(5, 5);
                // The layout runs from top to bottom: prefix text at 5,5, the grid 10 below it,
                // and the suffix directly under the grid.
                grid.PlaceBelow(st1, 10);
                st2.PlaceBelow(grid, 0);
                frm.AddSupportForHebrewLanguage();
                frm.SaveToXML();
            }
            return frm;
        }

        #endregion

        #region Nested type: SimpleForm

        /// <summary>
        /// Item UIDs shared by DesignSimpleForm and DisplaySimpleForm. A saved XML layout is loaded
        /// before these are used to build one, so that saved form must carry the same UIDs for the
        /// lookups to find its items.
        /// </summary>
        private struct SimpleForm
        {
            #region Nested type: Datatables

            public struct Datatables
            {
                #region Constants

                public const string Data = "03";

                #endregion
            }

            #endregion

            #region Nested type: Grids

            public struct Grids
            {
                #region Constants

                public const string Data = "04";

                #endregion

                #region Nested type: Columns

                public struct Columns
                {
                    #region Constants

                    public const string Message = "04a";

                    #endregion
                }

                #endregion
            }

            #endregion

            #region Nested type: StaticTexts

            public struct StaticTexts
            {
                #region Constants

                public const string Prefix = "01";
                public const string Suffix = "02";

                #endregion
            }

            #endregion
        }

        #endregion
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ValidationResult : IValidationResult
    {
        #region Constructor and destructor


        /// <summary>
        /// The list is created here and never replaced, since the field is readonly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValidationResult()
        {
            _resultEntries = new List<IValidationResultEntry>();
        }

        #endregion

        #region Properties


        public bool HasEntries { [MethodImpl(MethodImplOptions.NoInlining)] get { return _resultEntries.Count != 0; } }

        #endregion

        #region Methods


        /// <summary>
        /// Returns the internal list itself, not a copy. Items a caller adds or removes change this
        /// result and its HasEntries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<IValidationResultEntry> GetResultEntries()
        {
            return _resultEntries;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(IValidationResultEntry item)
        {
            _resultEntries.Add(item);
        }

        /// <summary>
        /// Appends the other result's entries in their order. The entry objects are shared, not
        /// cloned, and a null argument throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddRange(ValidationResult validationResult)
        {
            _resultEntries.AddRange(validationResult.GetResultEntries());
        }

        #endregion

        #region Fields

        private readonly List<IValidationResultEntry> _resultEntries;

        #endregion

        #region Other members

        /// <summary>
        /// Entries "a" and "b" show as "ValidationResult: [a], [b]".
        /// </summary>
        public string DebuggerDisplay { [MethodImpl(MethodImplOptions.NoInlining)] get { return string.Format("{0}: {1}", GetType().Name, string.Join(", ", _resultEntries.Select(re => string.Format("[{0}]", re.Message)))); } }

        #endregion
    }

    /// <summary>
    ///     Represents one row in the validation result
    /// </summary>
    public class ValidationResultEntry : IValidationResultEntry
    {
        #region Constructor and destructor


        /// <summary>
        /// The type defaults to ValidationResultEntryType.Unknown when none is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValidationResultEntry(string message)
        {
            Message = message;
            ValidationResultEntryType = ValidationResultEntryType.Unknown;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValidationResultEntry(string message, ValidationResultEntryType validationResultEntryType)
        {
            Message = message;
            ValidationResultEntryType = validationResultEntryType;
        }

        #endregion

        #region Properties


        public string Message { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public ValidationResultEntryType ValidationResultEntryType { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        #endregion
    }
}
