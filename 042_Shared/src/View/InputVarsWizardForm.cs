/*
 * Edits a set of twenty numbered input variables, %0 to %19, in a grid where each row has a
 * caption, a source picked from a combo list and optional SQL. The constructor builds or loads the
 * layout, parses the existing raw format into entries, fills all twenty rows and formats the grid,
 * storing the parent form's UID in a user data source. Item events send source changes to caption
 * suggestion, SQL edits to forcing the source to SQL, and the OK press to validation. A valid OK
 * joins the rows that have a source and hands them with the title and the parent form to the
 * callback, then closes.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.LRF;
using Shared.Model;

#endregion

namespace Shared.View
{
    /// <summary>
    /// Registers the form type with the event kinds it handles; EventItem below reacts to the
    /// combo-select, validate and item-pressed kinds among them.
    /// </summary>
    [B1Form(FormType, B1EventTypes.et_ITEM_PRESSED, B1EventTypes.et_CLICK, B1EventTypes.et_COMBO_SELECT, B1EventTypes.et_VALIDATE, B1EventTypes.et_FORM_RESIZE)]
    public class InputVarsWizardForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Called once on a valid OK with the parent form and the new format; it is assigned at the
        /// very end of the constructor, after the grid is filled.
        /// </summary>
        private readonly Action<B1Form, InputVariableFormat> _okAction;
        /// <summary>
        /// Used both in the registration attribute and in EventItem, which ignores events whose
        /// FormTypeEx differs.
        /// </summary>
        public const string FormType = "SBO_41_SQLVARW";

        /// <summary>
        /// DesignForm has to run first because every later step reads user data sources, the edit
        /// text and the grid that it creates or loads.
        /// </summary>
        public InputVarsWizardForm(string title, string parentForm, InputVariableFormat existingFormat, Action<B1Form, InputVariableFormat> okAction)
            : base(string.Empty, BoFormBorderStyle.fbs_Fixed, 560, 460)
        {
            DesignForm();

            // Title, data sources and grid rows are set inside this block while the form is
            // frozen; the freeze ends when the block disposes.
            using (Freeze())
            {
                Title = title;
                AddEnviromentInformationToTitle();
                // The parent UID is kept in a form data source, not a field, and
                // ValidateAndUpdateVariables reads it back to find the form to pass to the
                // callback.
                UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentForm;
                var format = existingFormat.VariablesRawFormat;
                // Starts as an empty list so that if parsing fails and the user chooses to
                // continue, AddRows still creates twenty blank rows.
                var existingEntries = new List<InputVariableEntry>();
                try
                {
                    existingEntries = InputVariableParser.GetEntriesFromVariable(format);
                }
                catch (Exception)
                {
                    // If the stored definition can't be parsed, the user may go on with an empty
                    // grid. Declining closes the dialog, and the constructor stops there.
                    if (!Notification.Prompt(Translation.SqlVarsParseError))
                    {
                        Close();
                        return;
                    }
                }

                // Rows are filled before FormatGrid so the column objects it adjusts already exist
                // over the populated data table.
                AddRows(existingEntries);
                FormatGrid();
                UserDatasources[UserDataSource.DefineServeyVariablesTitle].ValueAsString = existingFormat.Title;
            }

            // Anchors
            B1Anchors.Add(EditTexts[EditText.Title], B1AnchorStyles.Top | B1AnchorStyles.Left | B1AnchorStyles.Right);

            // Reached only when the constructor didn't return early after a declined parse prompt.
            _okAction = okAction;
        }

        /// <summary>
        /// The base handler runs first; after that at most one of the three branches below acts on
        /// a given event, tested in order.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // Called for every event before the form-type check; the form type is passed in as an
            // argument.
            pVal.DisableGridColumnSelect(FormType, Grid.Variables);

            if (pVal.FormTypeEx == FormType)
            {
                // ItemChanged limits the suggestion to real changes of the Source combo, so
                // reselecting the same value does nothing.
                if (pVal.IsComboSelect(Grid.Variables, DataTable.Variables.Columns.Source) && pVal.ItemChanged)
                {
                    AutoSuggestCaption(pVal);
                }

                // OK button
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    ValidateAndUpdateVariables(pVal);
                }

                else if (pVal.IsValidate(Grid.Variables, DataTable.Variables.Columns.Sql) && pVal.ItemChanged)
                {
                    ValidateIfUserEnteredSql(pVal);
                }
            }
        }

        /// <summary>
        /// Converts the event's grid row to a data table row before reading, then writes the SQL
        /// source code into that row when the SQL cell is not empty. Clearing the SQL leaves the
        /// current source unchanged.
        /// </summary>
        private void ValidateIfUserEnteredSql(B1ItemEvent pVal)
        {
            var row = GridVariables.GetDataTableRowIndex(pVal.Row);
            var dt = GridVariables.DataTable;

            var sql = dt.GetValueAsString(DataTable.Variables.Columns.Sql, row);
            // "SQL" matches the key in the combo's valid values and the source that the OK check
            // compares against.
            if (!string.IsNullOrEmpty(sql)) dt.SetValue(DataTable.Variables.Columns.Source, row, "SQL");
        }

        /// <summary>
        /// Reads every grid row as an entry and keeps only rows with a source, so a row with a
        /// caption but no source is dropped without warning.
        /// </summary>
        private void ValidateAndUpdateVariables(B1ItemEvent pVal)
        {
            var entries = B1DataTable.ObjectGenerator<InputVariableEntry>.GetRecords(this).Where(x => !string.IsNullOrEmpty(x.Source)).ToList();

            foreach (var entry in entries)
            {
                // Every "|" in SQL and captions becomes the $PIPE$ token before the entries are
                // turned into text; for example a caption "A|B" is stored as "A$PIPE$B".
                entry.Sql = entry.Sql.Replace("|", "$PIPE$");
                entry.Caption = entry.Caption.Replace("|", "$PIPE$");
            }

            // The source is compared after uppercasing, so "sql" also counts. Both checks always
            // run, so both messages may appear, and either one alone cancels the OK.
            if (entries.Any(x => x.Source.ToUpperInvariant() == "SQL" && string.IsNullOrEmpty(x.Sql)))
            {
                Notification.StatusbarError(Translation.OneOrMoreVariableSourcesAreSetAsSqlButNoSqlIsDefined);
                pVal.BubbleEvent = false;
            }

            if (entries.Any(x => string.IsNullOrEmpty(x.Caption)))
            {
                Notification.StatusbarError(Translation.OneOrMoreVariablesSelectedIsMissingACaption);
                pVal.BubbleEvent = false;
            }

            // BubbleEvent is still true only when both checks passed.
            if (pVal.BubbleEvent)
            {
                string parentFormUid = UserDatasourceParentFormUid.ValueAsString;

                // If the parent form is no longer open, the callback is skipped and the dialog is
                // not closed here.
                if (B1Form.IsFormOpen(parentFormUid, true))
                {
                    var sbVariables = new StringBuilder();
                    var parent = B1Form.GetForm(parentFormUid);

                    foreach (var entry in entries)
                    {
                        // Each entry is appended with no separator, so the resulting format is
                        // whatever the entry's string form produces, in grid row order.
                        sbVariables.Append(entry);
                    }

                    _okAction(parent, new InputVariableFormat(sbVariables.ToString(), UserDatasources[UserDataSource.DefineServeyVariablesTitle].ValueAsString));
                    Close();
                }
            }
        }

        /// <summary>
        /// Finds the display text for the newly chosen source code. If the row has no caption, or
        /// the source was cleared, the caption is overwritten at once; otherwise the user is asked
        /// first. For example, choosing OITM on a row with a blank caption sets the caption to the
        /// Item text, and choosing the blank entry sets the caption to its empty description.
        /// </summary>
        private void AutoSuggestCaption(B1ItemEvent pVal)
        {
            var row = GridVariables.GetDataTableRowIndex(pVal.Row);
            var dt = GridVariables.DataTable;

            var caption = dt.GetValueAsString(DataTable.Variables.Columns.Caption, row);
            var source = dt.GetValueAsString(DataTable.Variables.Columns.Source, row);
            var description = GridVariables.ComboBoxColumns[DataTable.Variables.Columns.Source].ValidValues[source].Description;

            if (string.IsNullOrEmpty(caption) || string.IsNullOrEmpty(source))
            {
                dt.SetValue(DataTable.Variables.Columns.Caption, row, description);
            }
            else if (Notification.Prompt(Translation.UpdateCaptionWithNewSourceDescription))
            {
                dt.SetValue(DataTable.Variables.Columns.Caption, row, description);
            }
        }

        /// <summary>
        /// Always creates exactly twenty rows, numbered 0 to 19. Row i gets the hidden variable
        /// "%i" and the visible label "[%i]", for example "%3" and "[%3]".
        /// </summary>
        private void AddRows(List<InputVariableEntry> existingEntries)
        {
            var dt = DataTableVariables;

            dt.Rows.Add(20);

            for (int i = 0; i < 20; i++)
            {
                string variable = string.Format("%{0}", i);

                dt.SetValue(DataTable.Variables.Columns.Variable, i, variable);
                dt.SetValue(DataTable.Variables.Columns.VariableDescription, i, string.Format("[%{0}]", i));

                // Entries are matched by their Variable against the plain invariant number, for
                // example "3" for row 3, with no percent sign. With duplicates the first match
                // wins, and entries whose number falls outside 0 to 19 don't appear and so are not
                // written back on OK.
                var entry = existingEntries.FirstOrDefault(x => x.Variable.ToUpperInvariant() == i.ToString(CultureInfo.InvariantCulture));

                if (entry != null)
                {
                    dt.SetValue(DataTable.Variables.Columns.Caption, i, entry.Caption);
                    dt.SetValue(DataTable.Variables.Columns.Source, i, entry.Source);
                    dt.SetValue(DataTable.Variables.Columns.Sql, i, entry.Sql);
                }
                else
                {
                    // Rows without a stored entry are set to empty strings, which makes them drop
                    // out of the OK filter unless the user picks a source.
                    dt.SetValue(DataTable.Variables.Columns.Caption, i, string.Empty);
                    dt.SetValue(DataTable.Variables.Columns.Source, i, string.Empty);
                    dt.SetValue(DataTable.Variables.Columns.Sql, i, string.Empty);
                }
            }
        }

        /// <summary>
        /// Hides the raw variable column, makes the label column read-only, titles the columns and
        /// fills the source combo.
        /// </summary>
        private void FormatGrid()
        {
            GridVariables.Columns[DataTable.Variables.Columns.Variable].Visible = false;

            var columnVariable = GridVariables.EditTextColumns[DataTable.Variables.Columns.VariableDescription];
            columnVariable.TitleObject.Caption = Translation.Variable;
            columnVariable.Editable = false;

            GridVariables.EditTextColumns[DataTable.Variables.Columns.Caption].TitleObject.Caption = Translation.Caption;

            var column = GridVariables.ComboBoxColumns[DataTable.Variables.Columns.Source];

            column.TitleObject.Caption = Translation.Source;
            // cdt_both shows the source code together with its description in the combo.
            column.DisplayType = BoComboDisplayType.cdt_both;

            // Values are added only when the combo has none, so existing values are not added a
            // second time.
            if (column.ValidValues.Count == 0)
            {
                // Keys are the source codes stored in the Source column and values are the texts
                // shown. The empty key lets the user clear a row, and the _ENTRY variants carry a
                // description that names the key field shown in brackets.
                var sources = new Dictionary<string, string>
                {
                    {"", ""},
                    {"0", Translation.CustomString},
                    {"INTEGER", Translation.CustomWholeNumber},
                    {"NUMBER", Translation.CustomDecimalNumber},
                    {"DATE", Translation.CustomDate},
                    {"YES_NO", SboTranslation.Yes+"/"+SboTranslation.No},
                    {"NO_YES", SboTranslation.No+"/"+SboTranslation.Yes},
                    {"OCRD", SboTranslation.BusinessPartner},
                    {"OITM", SboTranslation.Item},
                    {"OWHS", SboTranslation.Warehouse},
                    {"OOPR", SboTranslation.Opportunity},
                    {"OACT", SboTranslation.GlAccount},
                    {"OCLG", SboTranslation.Activity},
                    {"OHEM", SboTranslation.Employee},
                    {"OPKL", SboTranslation.PickList},
                    {"OINS", SboTranslation.CustomerEquipmentCard},
                    {"OSCL", SboTranslation.ServiceCall},
                    {"OCTR", SboTranslation.ServiceContract},
                    {"OSLT", SboTranslation.SolutionKnowledgebase},
                    {"OJDT", SboTranslation.JournalEntry},
                    {"OJDT_ENTRY", SboTranslation.JournalEntry+" (TransId)"},
                    {"OQUT", SboTranslation.SalesQuotation},
                    {"OQUT_ENTRY", SboTranslation.SalesQuotation+" (DocEntry)"},
                    {"ORDR", SboTranslation.SalesOrder},
                    {"ORDR_ENTRY", SboTranslation.SalesOrder+" (DocEntry)"},
                    {"ODLN", SboTranslation.Delivery},
                    {"ODLN_ENTRY", SboTranslation.Delivery+" (DocEntry)"},
                    {"ORDN", SboTranslation.Return},
                    {"ORDN_ENTRY", SboTranslation.Return+" (DocEntry)"},
                    {"OINV", SboTranslation.ArInvoice},
                    {"OINV_ENTRY", SboTranslation.ArInvoice+" (DocEntry)"},
                    {"ORIN", SboTranslation.ArCreditMemo},
                    {"ORIN_ENTRY", SboTranslation.ArCreditMemo+" (DocEntry)"},
                    {"ODPI", SboTranslation.ArDownPayment},
                    {"ODPI_ENTRY", SboTranslation.ArDownPayment+" (DocEntry)"},
                    {"OPQT", SboTranslation.PurchaseQuotation},
                    {"OPQT_ENTRY", SboTranslation.PurchaseQuotation+" (DocEntry)"},
                    {"OPOR", SboTranslation.PurchaseOrder},
                    {"OPOR_ENTRY", SboTranslation.PurchaseOrder+" (DocEntry)"},
                    {"OPDN", SboTranslation.GoodsReceiptPo},
                    {"OPDN_ENTRY", SboTranslation.GoodsReceiptPo+" (DocEntry)"},
                    {"ORPD", SboTranslation.GoodsReturns},
                    {"ORPD_ENTRY", SboTranslation.GoodsReturns+" (DocEntry)"},
                    {"OPCH", SboTranslation.ApInvoice},
                    {"OPCH_ENTRY", SboTranslation.ApInvoice+" (DocEntry)"},
                    {"ORPC", SboTranslation.ApCreditMemo},
                    {"ORPC_ENTRY", SboTranslation.ApCreditMemo+" (DocEntry)"},
                    {"ODPO", SboTranslation.ApDownPayment},
                    {"ODPO_ENTRY", SboTranslation.ApDownPayment+" (DocEntry)"},
                    {"ORCT", SboTranslation.IncomingPayment},
                    {"ORCT_ENTRY", SboTranslation.IncomingPayment+" (DocEntry)"},
                    {"OVPM", SboTranslation.OutgoingPayment},
                    {"OVPM_ENTRY", SboTranslation.OutgoingPayment+" (DocEntry)"},
                    {"OIGN", SboTranslation.GoodsReceipt},
                    {"OIGN_ENTRY", SboTranslation.GoodsReceipt+" (DocEntry)"},
                    {"OIGE", SboTranslation.GoodsIssue},
                    {"OIGE_ENTRY", SboTranslation.GoodsIssue+" (DocEntry)"},
                    {"OWOR", SboTranslation.ProductionOrder},
                    {"OWOR_ENTRY", SboTranslation.ProductionOrder+" (DocEntry)"},
                    {"OPRJ", SboTranslation.Project},
                    {"OITB", SboTranslation.ItemGroup},
                    {"OSLP", SboTranslation.SalesEmployee},
                    {"OSHP", SboTranslation.ShippingType},
                    {"OCLT", SboTranslation.ActivityTypes},
                    {"OCRG", SboTranslation.BpGroup},
                    {"OCRG_C", SboTranslation.BpGroupCustomers},
                    {"OCRG_S", SboTranslation.BpGroupSuppliers},
                    {"OBPP", SboTranslation.BpPriorities},
                    {"OBGD", SboTranslation.BudgetDistributionMethods},
                    {"OCRY", SboTranslation.Country},
                    {"OCRN", SboTranslation.Currency},
                    {"OARG", SboTranslation.CustomsGroup},
                    {"OOCR", SboTranslation.DistributionRules},
                    {"ODUT", SboTranslation.DunningTerm},
                    {"OEXD", SboTranslation.FreightCode},
                    {"OHLD", SboTranslation.Holiday},
                    {"OIDC", SboTranslation.Indicator},
                    {"OCYC", SboTranslation.InventoryCycle},
                    {"OLNG", SboTranslation.Language},
                    {"OLGT", SboTranslation.LengthAndWidthUoM},
                    {"OMRC", SboTranslation.Manufacture},
                    {"OPYM", SboTranslation.PaymentMethod},
                    {"OPYM_IN", SboTranslation.PaymentMethodIn},
                    {"OPYM_OUT", SboTranslation.PaymentMethodOut},
                    {"OCTG", SboTranslation.PaymentTerms},
                    {"OPLN", SboTranslation.PriceList},
                    {"OTER", SboTranslation.Territory},
                    {"OUSR", SboTranslation.User},
                    {"OWGT", SboTranslation.WeightUoM},
                    {"OCPN", SboTranslation.Campaign},
                    {"SQL", "SQL"},
                };

                // Sets every pair from the dictionary as a valid value of the Source combo column.
                column.SetValidValues(sources);
            }

            // The SQL column title states that its contents only matter when the source is SQL.
            GridVariables.EditTextColumns[DataTable.Variables.Columns.Sql].TitleObject.Caption = Translation.Source + " SQL (" + Translation.OnlyUsedWhenSourceIsSQL + ")";

            GridVariables.AutoResizeColumns();
        }

        private void DesignForm()
        {
            // When LoadedFromXml returns true, the data sources, items and data table are taken to
            // exist already and nothing is built; otherwise they are created here and SaveToXML is
            // called at the end.
            if (LoadedFromXml()) return;

            // Both values are short text up to 254 characters: the parent form UID and the title
            // bound to the title edit text.
            UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserDataSource.DefineServeyVariablesTitle, BoDataType.dt_SHORT_TEXT, 254);

            var lblTitle = StaticTexts.Add(StaticText.Title, SboTranslation.Title, 75);
            var edtTitle = EditTexts.Add(EditText.Title, SboTranslation.Title, UserDataSource.DefineServeyVariablesTitle, 428);

            var dt = DataTables.Add(DataTable.Variables.Uid);
            // Column sizes limit the stored values: variable and label up to 10, source code up to
            // 50 (the longest key, OJDT_ENTRY, has 10), caption up to 100, and SQL is a text
            // column.
            dt.Columns.Add(DataTable.Variables.Columns.Variable, BoFieldsType.ft_AlphaNumeric, 10);
            dt.Columns.Add(DataTable.Variables.Columns.VariableDescription, BoFieldsType.ft_AlphaNumeric, 10);
            dt.Columns.Add(DataTable.Variables.Columns.Source, BoFieldsType.ft_AlphaNumeric, 50);
            dt.Columns.Add(DataTable.Variables.Columns.Caption, BoFieldsType.ft_AlphaNumeric, 100);
            dt.Columns.Add(DataTable.Variables.Columns.Sql, BoFieldsType.ft_Text, 254);

            // The grid is bound to the data table just created, so rows added to the table later
            // show up in the grid.
            var grd = Grids.Add(Grid.Variables, dt, 535, 350, BoMatrixSelect.ms_Auto);

            Buttons.AddOk();
            Buttons.AddCancel();

            lblTitle.Move(5, 5);
            // The edit text is placed right of the label and the grid below the label, so all
            // placement follows from the label's position at 5,5.
            edtTitle.PlaceRightTo(lblTitle);

            grd.PlaceBelow(lblTitle);

            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        /// <summary>
        /// Looks the grid up by its UID each time it is read.
        /// </summary>
        private B1Grid GridVariables
        {
            get { return Grids[Grid.Variables]; }
        }

        /// <summary>
        /// Same data table that the grid is bound to, reached by its own UID.
        /// </summary>
        private B1DataTable DataTableVariables
        {
            get { return DataTables[DataTable.Variables.Uid]; }
        }

        private B1UserDatasource UserDatasourceParentFormUid
        {
            get { return UserDatasources[UserDataSource.ParentFormUid]; }
        }

        /// <summary>
        /// The base handler runs first, then the topic is replaced with the wizard's own help
        /// topic.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "srf_query_wizard";
        }

        #region Embedded type: DataTable

        /// <summary>
        /// UIDs for the data table and its columns; grid column order comes from the order of the
        /// Add calls in DesignForm, not from these suffixes.
        /// </summary>
        internal struct DataTable
        {
            public struct Variables
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    public const string Variable = "BOY_DT1e";
                    public const string VariableDescription = "BOY_DT1a";
                    public const string Source = "BOY_DT1b";
                    public const string Sql = "BOY_DT1c";
                    public const string Caption = "BOY_DT1d";
                }
            }
        }

        #endregion

        #region Embedded type: EditText

        /// <summary>
        /// UID of the title edit text, also used for anchoring in the constructor.
        /// </summary>
        private struct EditText
        {
            public const string Title = "BOY_E1";
        }

        #endregion

        #region Embedded type: Grid

        /// <summary>
        /// UID of the variables grid, used for lookup and for matching event items.
        /// </summary>
        private struct Grid
        {
            public const string Variables = "BOY_G1";
        }

        #endregion

        #region Embedded type: StaticText

        /// <summary>
        /// UID of the label next to the title field, which the other items are placed relative to.
        /// </summary>
        private struct StaticText
        {
            public const string Title = "BOY_S1";
        }

        #endregion

        #region Embedded type: UserDataSource

        /// <summary>
        /// UIDs of the two user data sources for the parent form and the title.
        /// </summary>
        private struct UserDataSource
        {
            public const string ParentFormUid = "BOY_U1";
            public const string DefineServeyVariablesTitle = "BOY_U2";
        }

        #endregion
    }
}
