/*
 * Runs a bulk update or cancellation of incoming or outgoing payments from one form. A menu event
 * opens the form, which is either loaded from its saved layout or designed and saved. It is then
 * filled for the payment type chosen in the type combo, whose table name drives the object type,
 * saved conditions, UDF grid and special options. Find appends the condition SQL to a fixed select
 * on that table and loads the result grid. Execute or Cancel Payments collects the DocEntry of
 * every ticked row, builds settings from the panes, and runs the matching controller
 * asynchronously. The items stay disabled until the continuation has shown the results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using MasterDataManager.LRF;
using MasterDataManager.PaymentDataManager.Control;
using MasterDataManager.PaymentDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.SharedMasterData.View;
using MasterDataManager.SharedMasterData.View.DataTables;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Elderix.Utilities;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace MasterDataManager.PaymentDataManager.View
{
    public partial class PaymentManagerForm : ModuleFormAdapter
    {
        //ITEM IDS
        #region Nested type: Button

        private struct Button
        {
            /// <summary>
            /// Button item UIDs, used both when creating items and when matching pressed-item
            /// events, so each must differ from every other item id on the form.
            /// </summary>
            public const string SaveCondition = "BOY_B1";
            public const string DeleteCondition = "BOY_B2";
            public const string Find = "BOY_B3";
            public const string Execute = "BOY_B4";
            public const string ResetSettings = "BOY_B5";
            public const string CancelPayments = "BOY_B6";
        }

        #endregion

        #region Nested type: CheckBox

        private struct CheckBox
        {
            public const string DocumentDate = "BOY_CHK1";
            public const string Reference = "BOY_CHK2";
            public const string Remarks = "BOY_CHK3";
            public const string UseTransaction = "BOY_CHK4";
        }

        #endregion

        #region Nested type: ComboBox

        private struct ComboBox
        {
            public const string PaymentType = "BOY_CB1";
            public const string SavedConditions = "BOY_CB2";
            public const string CancelDateOption = "BOY_CB3";
        }

        #endregion

        #region Nested type: DataTable

        /// <summary>
        /// Result column ids double as the column aliases in BuildQuery, so the query's columns
        /// land in the data table columns of the same name.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    /// <summary>
                    /// The query fills this column with 'Y', so every found document starts ticked.
                    /// </summary>
                    public const string Include = "BOY_DT1A";
                    public const string BpCode = "BOY_DT1B";
                    public const string BpName = "BOY_DT1C";
                    public const string Type = "BOY_DT1D";
                    public const string DocEntry = "BOY_DT1E";
                    public const string DocNum = "BOY_DT1F";
                }
            }

            public struct Udf
            {
                public const string Uid = "BOY_DT2";
            }

            public struct Advanced
            {
                public const string Uid = "BOY_DT3";
            }
        }

        #endregion

        #region Nested type: EditText

        private struct EditText
        {
            public const string ConditionName = "BOY_E1";
            public const string ConditionSql = "BOY_E2";
            public const string DocumentDate = "BOY_E3";
            public const string Reference = "BOY_E4";
            public const string Remarks = "BOY_E5";
        }

        #endregion

        #region Nested type: Folder

        private struct Folder
        {
            /// <summary>
            /// Folder UIDs are the prefix plus "_" plus the pane level, so the Header folder is
            /// "BOY_F1_1".
            /// </summary>
            public const string Prefix = "BOY_F1";
        }

        #endregion

        #region Nested type: Grid

        private struct Grid
        {
            public const string Result = "BOY_G1";
            public const string Udf = "BOY_G2";
            public const string Advanced = "BOY_G3";
        }

        #endregion

        #region Nested type: Panelevel

        /// <summary>
        /// Pane levels double as the folder dictionary keys in DesignForm and as the pane numbers
        /// that the Design* methods add items to.
        /// </summary>
        private struct Panelevel
        {
            public const int Header = 1;
            public const int Udf = 2;
            public const int Advanced = 3;
            public const int Special = 4;
        }

        #endregion

        #region Nested type: StaticText

        private struct StaticText
        {
            public const string PaymentType = "BOY_S1";
            public const string SavedCondition = "BOY_S2";
            public const string ConditionSql = "BOY_S3";
            public const string ResultCount = "BOY_S4";
            public const string DocumentDate = "BOY_S5";
            public const string Reference = "BOY_S6";
            public const string Remarks = "BOY_S7";
            public const string TipUdfUseProperty = "BOY_S8";
            public const string TipUdfUseSql = "BOY_S9";
            public const string TipAdvancedUseProperty = "BOY_S10";
            public const string TipAdvancedUseSql = "BOY_S11";
        }

        #endregion

        #region Nested type: UserDataSource

        /// <summary>
        /// Data source UIDs; the Change* sources hold the header check boxes that decide whether
        /// each header value is applied.
        /// </summary>
        public struct UserDataSource
        {
            public const string PaymentType = "BOY_U1";
            public const string SavedCondition = "BOY_U2";
            public const string ConditionName = "BOY_U3";
            public const string ConditionSql = "BOY_U4";
            public const string DocumentDate = "BOY_U5";
            public const string Reference = "BOY_U6";
            public const string Remarks = "BOY_U7";
            public const string ChangeDocumentDate = "BOY_U8";
            public const string ChangeReference = "BOY_U9";
            public const string ChangeRemarks = "BOY_U10";
            public const string UseTransaction = "BOY_U11";
            public const string CancelDateOption = "BOY_U12";
        }

        #endregion

        //DESIGN

        public const string FormType = "BOY_81_PM";
        /// <summary>
        /// Also reused as a data source length and as an offset in layout calls, not only as a
        /// check box width.
        /// </summary>
        private const int CheckBoxWidth = 20;
        /// <summary>
        /// Size shared by the UDF and Advanced grids inside the folder area.
        /// </summary>
        private const int FolderGridWidth = 440;
        private const int FolderGridHeight = 360;
        private static readonly Color TipColor = Color.Maroon;

        //OTHER

        private static readonly UdfDataTable DataTableUdf = new UdfDataTable(DataTable.Udf.Uid);
        /// <summary>
        /// Static, so every instance of this form class uses the same table helper, identified by
        /// the data table UID.
        /// </summary>
        private static readonly AdvancedDataTable<Payments> DataTableAdvanced = new AdvancedDataTable<Payments>(DataTable.Advanced.Uid);

        public PaymentManagerForm(AddonData addonData)
            : base(addonData)
        {
            // Lets the base adapter route events for this form type to this class.
            DefinedFormType = FormType;
        }

        //EVENTS

        #region Overrides of ModuleFormAdapter

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first, then only the payment manager menu entry is acted on
            // here.
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_81_PAYMDM":
                    // Menu events arrive both before and after the action; opening only on the
                    // before event opens the form once per click.
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// The order matters: the payment-type combo must be filled before the conditions, UDF
        /// table and special options, because each of those reads the selected type through
        /// GetObjectType.
        /// </summary>
        private static void OpenForm()
        {
            //ensure default conditions are present
            ConditionController.AddDefaultConditions();

            B1Form form = DesignForm();
            using (form.Freeze())
            {
                // All population runs inside Freeze so the form does not redraw for each change.
                form.AddEnviromentInformationToTitle();

                PopulatePaymentTypes(form);
                PopulateConditions(form);

                //Udf
                DataTableUdf.Populate(form, GetObjectType(form));
                DataTableUdf.FormatGrid(form, Grid.Udf);

                //Advanced
                DataTableAdvanced.Populate(form);
                DataTableAdvanced.FormatGrid(form, Grid.Advanced);

                //Special
                PopulateSpecial(form);

                FormatResultGrid(form);
                // Clicking the first folder, "BOY_F1_1", selects the Header tab.
                form.Folders[Folder.Prefix + "_" + 1].Click();
                //Set the pane again because clicking the folder button is not enough in some cases
                form.PaneLevel = Panelevel.Header;
            }
        }

        /// <summary>
        /// When a saved layout exists, none of the creation code below runs, data sources included,
        /// so changes here only show on a form built fresh.
        /// </summary>
        private static B1Form DesignForm()
        {
            //get the form from SAP if it is saved, otherwise create a new one
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.PaymentMasterDataManager,
                    FormType, BoFormBorderStyle.fbs_Sizable, 880, 540);

                // The payment type holds a table name such as "ORCT", so the 20-character length
                // from CheckBoxWidth is ample.
                form.UserDatasources.Add(UserDataSource.PaymentType, BoDataType.dt_SHORT_TEXT, CheckBoxWidth);
                form.UserDatasources.Add(UserDataSource.SavedCondition, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(UserDataSource.ConditionName, BoDataType.dt_SHORT_TEXT, 50);
                // Long text because the condition SQL can exceed a short text field.
                form.UserDatasources.Add(UserDataSource.ConditionSql, BoDataType.dt_LONG_TEXT);
                form.UserDatasources.Add(UserDataSource.UseTransaction, BoDataType.dt_SHORT_TEXT, 1);
                var paymentTypeText = form.StaticTexts.Add(StaticText.PaymentType, Translation.DocumentType);
                var savedConditionText = form.StaticTexts.Add(StaticText.SavedCondition,
                                                                Translation.SavedConditions);
                var conditionSqlText = form.StaticTexts.Add(StaticText.ConditionSql,
                                                            Translation.ConditionSql);
                var resultCountText = form.StaticTexts.Add(StaticText.ResultCount, string.Empty, 300);
                var paymentType = form.ComboBoxes.Add(ComboBox.PaymentType, true, UserDataSource.PaymentType, 115);
                var savedConditions = form.ComboBoxes.Add(ComboBox.SavedConditions, true, UserDataSource.SavedCondition, 180);
                var useTransaction = form.CheckBoxes.Add(CheckBox.UseTransaction, Translation.UseTransactionsRollbackIfOneOrMoreFails, UserDataSource.UseTransaction, 270);
                var conditionNameEdit = form.EditTexts.Add(EditText.ConditionName, Translation.ConditionName, UserDataSource.ConditionName, 200);
                var conditionSqlEdit = form.EditTexts.Add(EditText.ConditionSql, Translation.ConditionSql, UserDataSource.ConditionSql, 381);
                var saveCondition = form.Buttons.Add(Button.SaveCondition, Translation.SaveCondition, 80, 14);
                var deleteCondition = form.Buttons.Add(Button.DeleteCondition, Translation.DeleteCondition, 80, 14);
                var find = form.Buttons.Add(Button.Find, "&" + SboTranslation.Find, 60, 30);
                form.Buttons.AddOk(Button.Execute, Translation.Execute);
                var cancel = form.Buttons.AddCancel();
                form.Buttons.AddBottomRight(Button.ResetSettings, Translation.ResetAllSelectedSettings, 150);

                //result grid
                var resultTable = form.DataTables.Add(DataTable.Result.Uid);
                // The columns must exist before the grid is bound to the table.
                BuildResultDataTableColumns(form);
                var resultGrid = form.Grids.Add(Grid.Result, resultTable, 0, 400, 409, BoMatrixSelect.ms_Auto);

                var folders = new Dictionary<int, string>
                    {
                        {Panelevel.Header, Translation.Header},
                        {Panelevel.Udf, SboTranslation.Udf},
                        {Panelevel.Advanced, SboTranslation.Advanced},
                        {Panelevel.Special, Translation.Special}
                    };
                // The returned rectangle is the area inside the folders that each Design* method
                // places its pane items into.
                var folderRectangle = form.Folders.AddRangeEx(Folder.Prefix, folders, 450, 396, 410, 50);
                DesignHeader(form, folderRectangle);
                DesignUdf(form, folderRectangle);
                DesignAdvanced(form, folderRectangle);
                DesignSpecial(form, folderRectangle);

                //Left
                paymentTypeText.Move(5, 5);
                // The remaining left-side items are positioned relative to one another, starting
                // from the payment-type label.
                paymentType.PlaceRightTo(paymentTypeText);
                paymentTypeText.LinkTo(paymentType);
                savedConditionText.PlaceRightTo(paymentType);
                form.PlaceItems(2, true, savedConditionText, savedConditions, conditionSqlText, conditionSqlEdit);
                conditionNameEdit.PlaceRightTo(savedConditions, 1);
                saveCondition.PlaceRightTo(conditionNameEdit, 1);
                deleteCondition.PlaceBelow(saveCondition, 1);
                find.PlaceRightTo(saveCondition);
                resultCountText.PlaceBelow(paymentTypeText, CheckBoxWidth);
                resultGrid.PlaceBelow(resultCountText);

                //Right
                useTransaction.PlaceRightTo(cancel);
                // Saving here means later opens take the GetFromXml path and skip all of the
                // design above.
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Also called after a failed query to rebuild the result table's columns.
        /// </summary>
        private static void BuildResultDataTableColumns(B1Form form)
        {
            B1DataTable resultTable = form.DataTables[DataTable.Result.Uid];

            resultTable.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            // DocEntry is what gets collected for updates and used to open a payment; DocNum is
            // only shown.
            resultTable.Columns.Add(DataTable.Result.Columns.DocEntry, BoFieldsType.ft_Integer, 254);
            resultTable.Columns.Add(DataTable.Result.Columns.DocNum, BoFieldsType.ft_Integer, 254);
            resultTable.Columns.Add(DataTable.Result.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 15);
            resultTable.Columns.Add(DataTable.Result.Columns.BpName, BoFieldsType.ft_AlphaNumeric, 100);
            resultTable.Columns.Add(DataTable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 100);
        }

        /// <summary>
        /// Combo values are table names and descriptions are the translated payment kinds;
        /// GetObjectType maps the selected table to an object type.
        /// </summary>
        private static void PopulatePaymentTypes(B1Form eventForm)
        {
            var paymentType = new Dictionary<string, string>
                {
                    {"ORCT", SboTranslation.IncomingPayment},
                    {"OVPM", SboTranslation.OutgoingPayment}
                };

            var paymentTypeCombo = eventForm.ComboBoxes[ComboBox.PaymentType];
            paymentTypeCombo.SetValidValues(paymentType);
            // Incoming payments are the default each time the form opens.
            paymentTypeCombo.SetDatasourceValue("ORCT");
        }

        //The order of events is
        // - modify (form is in update mode),
        // - select combo box value (SelectedObjectType property is set) or clicked find
        // - combo box selected / find clicked (scan through items in e.g. combo / click error)
        // - lost focus
        // - got selected
        // - get data
        // - set data
        // - open error
        // - close error
        // - activate
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Events from other form types stop here after the base handler has run.
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType)
            {
                return;
            }

            // These three handlers run for every event of this form before the specific branches
            // below.
            pVal.HandleFolderPaneSwitch(eventForm, Folder.Prefix);
            HandleConditionEvents(pVal, eventForm);
            DataTableAdvanced.HandleGridEvents(pVal, eventForm, Grid.Advanced);

            // ItemChanged keeps a reselection of the same type from clearing the results and
            // rebuilding the type-dependent content.
            if (pVal.IsComboSelect(ComboBox.PaymentType) && pVal.ItemChanged)
            {
                using (eventForm.Freeze())
                {
                    ClearResults(eventForm);
                    PopulateConditions(eventForm);
                    DataTableUdf.Populate(eventForm, GetObjectType(eventForm));
                    DataTableUdf.FormatGrid(eventForm, Grid.Udf);
                    PopulateSpecial(eventForm);
                }
            }
            else if (pVal.IsItemPressed(Button.Find))
            {
                // The reset is offered only when results are already loaded, and Find runs whether
                // or not the user accepts.
                if(eventForm.DataTables[DataTable.Result.Uid].Rows.Count > 0
                    && Notification.Prompt(string.Format("{0}?", Translation.ResetAllSelectedSettings)))
                {
                    ResetAllSettings(eventForm);
                }
                FindDocuments(eventForm);
            }
            else if (pVal.IsItemPressed(Grid.Result, DataTable.Result.Columns.Include) && pVal.Row == -1)
            {
                var grid = eventForm.Grids[pVal.ItemUID];
                Module.HandleSelectAll(eventForm, pVal.ColUID, grid.DataTable);
            }
            else if (pVal.IsItemPressed(Button.ResetSettings))
            {
                if (Notification.Prompt(Translation.AreYouSureYouWishToResetAllSelectedSettings))
                {
                    ResetAllSettings(eventForm);
                }
            }
            else if (pVal.IsItemPressed(Button.Execute))
            {
                ExecuteUpdate(eventForm);
            }
            else if (pVal.IsItemPressed(Button.CancelPayments))
            {
                ExecuteCancellation(eventForm);
            }
            else if (pVal.IsColumnLinkedButtonPressed(Grid.Result, DataTable.Result.Columns.DocNum))
            {
                OpenPayment(pVal, eventForm);
            }
        }

        private static void OpenPayment(B1ItemEvent pVal, B1Form eventForm)
        {
            // Stops the default link handling so that the payment of the chosen type is opened
            // here.
            pVal.BubbleEvent = false;

            var row = pVal.Row;
            var gridResults = eventForm.Grids[Grid.Result];
            // The grid row is mapped to its data table row because sorting the grid can change the
            // order of rows.
            var docEntry = gridResults.DataTable.GetValueAsInteger(DataTable.Result.Columns.DocEntry,
                                                                   gridResults.GetDataTableRowIndex(row));
            var objectType = GetObjectType(eventForm);

            Connection.SboApplication.OpenForm(objectType, docEntry);
        }

        /// <summary>
        /// Uses the same selection, prompt, disable and continuation flow as ExecuteUpdate, with
        /// the cancellation-date choice from the Special pane as its only pane setting.
        /// </summary>
        private void ExecuteCancellation(B1Form eventForm)
        {
            var accountingDocuments = GetSelectedDocuments(eventForm);
            if (accountingDocuments.Length == 0)
            {
                Notification.StatusbarWarning(Translation.NoDocumentsSelected);
                return;
            }
            if (Notification.Prompt(Translation.AreYouSureYouWantToCancel))
            {
                FeedbackController.UsageOfPaymentManagerCancellation++;
                var useTransaction = eventForm.UserDatasources[UserDataSource.UseTransaction].ValueAsBoolean;
                var type = GetObjectType(eventForm);
                var settings = new PaymentCancellationSettings(eventForm, type, useTransaction, accountingDocuments);
                // If the date option fails to parse, this throws before the items are disabled and
                // before anything runs.
                GrabSpecial(eventForm, settings);
                EnableDisableItems(eventForm, false);
                var controller = new PaymentCancellationController();
                // The second continuation runs whether or not the first saw a fault, so the items
                // are re-enabled even after an error.
                controller.ExecuteAsync(settings)
                    .ContinueWith(PaymentUpdateCompleted)
                    .ContinueWith(x => EnableDisableItems(eventForm, true));
            }
        }

        private void ExecuteUpdate(B1Form eventForm)
        {
            var accountingDocuments = GetSelectedDocuments(eventForm);
            if (accountingDocuments.Length == 0)
            {
                Notification.StatusbarWarning(Translation.NoDocumentsSelected);
                return;
            }
            // The number of ticked documents is placed into the prompt text.
            if (!Notification.Prompt(string.Format(Translation.AreYouSureYouWantToUpdateTheDocuments, accountingDocuments.Length)))
            {
                return;
            }

            FeedbackController.UsageOfPaymentManagerUpdate++;
            var useTransaction = eventForm.UserDatasources[UserDataSource.UseTransaction].ValueAsBoolean;
            var type = GetObjectType(eventForm);
            var settings = new PaymentUpdateSettings(eventForm, type, useTransaction, accountingDocuments);
            settings.Udf = GetUdfSettings(eventForm);
            // A null result means the user declined one of the invalid-value prompts for a UDF.
            if (settings.Udf == null)
            {
                return; //user cancelled the query
            }
            settings.Advanced = GetAdvancedSettings(eventForm);
            settings.Header = GetHeaderSettings(eventForm);

            // Items stay disabled while the controller runs and are re-enabled by the last
            // continuation.
            EnableDisableItems(eventForm, false);
            var controller = new PaymentUpdateController();
            controller.ExecuteAsync(settings)
                .ContinueWith(PaymentUpdateCompleted)
                .ContinueWith(x => EnableDisableItems(eventForm, true));
        }

        private static int[] GetSelectedDocuments(B1Form eventForm)
        {
            // Only rows with Include ticked are sent; an empty result stops both Execute and
            // Cancel with a warning.
            var include = eventForm.DataTables[DataTable.Result.Uid].Rows.Where(x => x.GetValueAsBoolean(DataTable.Result.Columns.Include));
            var result = include.Select(x => x.GetValueAsInteger(DataTable.Result.Columns.DocEntry));
            return result.ToArray();
        }

        /// <summary>
        /// Shared by update and cancellation; a fault is shown as an add-on error, otherwise the
        /// results form opens for the object type of the form carried in the result.
        /// </summary>
        private static void PaymentUpdateCompleted(Task<PaymentUpdateResult> task)
        {
            if (task.IsFaulted)
            {
                Addon.ShowError(task.Exception, ErrorSource.Addon);
                return;
            }
            var result = task.Result;
            var objectType = GetObjectType(result.Form);
            UpdateResultForm.OpenForm(result.Results, objectType);
            Notification.StatusbarClear();
        }

        /// <summary>
        /// Covers the payment type, the action buttons, the transaction check box and the item with
        /// id "2", so the settings cannot change while a run is in progress.
        /// </summary>
        private void EnableDisableItems(B1Form eventForm, bool enabled)
        {
            using (eventForm.Freeze())
            {
                eventForm.ComboBoxes[ComboBox.PaymentType].Enabled = enabled; //disable changing the DocType
                eventForm.Buttons[Button.Execute].Enabled = enabled;
                eventForm.Buttons[Button.Find].Enabled = enabled;
                eventForm.Buttons[Button.ResetSettings].Enabled = enabled;
                eventForm.Buttons[Button.Find].Enabled = enabled;
                eventForm.CheckBoxes[CheckBox.UseTransaction].Enabled = enabled;
                eventForm.Buttons["2"].Enabled = enabled;
                eventForm.Buttons[Button.CancelPayments].Enabled = enabled;
            }
        }

        /// <summary>
        /// Clears the pane settings only; the results, the condition fields and the payment type
        /// are left as they are.
        /// </summary>
        private void ResetAllSettings(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                ResetHeader(eventForm);
                ResetSpecial(eventForm);
                DataTableUdf.Clear(eventForm);
                DataTableAdvanced.Clear(eventForm);
            }
        }

        private static void FindDocuments(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                // The query is built before the try block, so only the load is covered by the
                // error message below.
                var sql = BuildQuery(eventForm);

                try
                {
                    LoadResults(eventForm, sql);
                }
                catch (Exception ex)
                {
                    Notification.MessageBox(string.Format("{0}{1}{2}", Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt,
                                                Environment.NewLine, ex.Message));
                    //remove results in grid from incomplete load
                    BuildResultDataTableColumns(eventForm);
                }
                // The grid is formatted after both a successful and a failed load.
                FormatResultGrid(eventForm);
            }
        }

        /// <summary>
        /// The condition text is appended right after FROM, so it must be a valid continuation, for
        /// example "WHERE ..." gives "SELECT ... FROM ORCT WHERE ..."; an empty condition selects
        /// every row of the table.
        /// </summary>
        private static string BuildQuery(B1Form eventForm)
        {
            var predicate = eventForm.UserDatasources[UserDataSource.ConditionSql].ValueAsString;
            var tableName = eventForm.ComboBoxes[ComboBox.PaymentType].GetDataSourceValueAsString();
            var sql = new SqlBuilder();

            // The HANA branch quotes identifiers and the other branch does not; the two selects
            // are otherwise the same.
            if (Addon.IsHanaConnection)
            {
                sql.AppendFormat("SELECT");
                sql.AppendFormat("'Y' AS {0},", DataTable.Result.Columns.Include);
                sql.AppendFormat("{0}.\"DocEntry\" AS {1},", tableName, DataTable.Result.Columns.DocEntry);
                sql.AppendFormat("{0}.\"DocNum\" AS {1},", tableName, DataTable.Result.Columns.DocNum);
                sql.AppendFormat("{0}.\"CardCode\" AS {1},", tableName, DataTable.Result.Columns.BpCode);
                sql.AppendFormat("{0}.\"CardName\" AS {1},", tableName, DataTable.Result.Columns.BpName);
                sql.AppendFormat("{0}.\"ObjType\" AS {1}", tableName, DataTable.Result.Columns.Type);
                sql.AppendFormat("FROM \"{0}\"", tableName);
                sql.AppendFormat(predicate);
            }
            else
            {
                sql.AppendFormat("SELECT");
                sql.AppendFormat("'Y' AS {0},", DataTable.Result.Columns.Include);
                sql.AppendFormat("{0}.DocEntry AS {1},", tableName, DataTable.Result.Columns.DocEntry);
                sql.AppendFormat("{0}.DocNum AS {1},", tableName, DataTable.Result.Columns.DocNum);
                sql.AppendFormat("{0}.CardCode AS {1},", tableName, DataTable.Result.Columns.BpCode);
                sql.AppendFormat("{0}.CardName AS {1},", tableName, DataTable.Result.Columns.BpName);
                sql.AppendFormat("{0}.ObjType AS {1}", tableName, DataTable.Result.Columns.Type);
                sql.AppendFormat("FROM {0}", tableName);
                sql.AppendFormat(predicate);
            }
            return sql.ToString();
        }

        private static void ClearResults(B1Form eventForm)
        {
            // Empties the result rows and the count caption after a payment-type change, so
            // results from another table cannot be executed.
            eventForm.DataTables[DataTable.Result.Uid].Rows.Clear();
            eventForm.StaticTexts[StaticText.ResultCount].Caption = string.Empty;
        }

        private static void LoadResults(B1Form eventForm, string sql)
        {
            var dataTable = eventForm.DataTables[DataTable.Result.Uid];
            dataTable.Rows.Clear();
            // Runs with the option to include non-select statements, and the caption then shows
            // the number of rows loaded.
            dataTable.ExecuteQuery(sql, QueryParsingOptions.IncludeNonSelectStatements);
            eventForm.StaticTexts[StaticText.ResultCount].Caption = string.Format(Translation.XResults, dataTable.Rows.Count);
        }

        /// <summary>
        /// Applied after design and after every load, so column captions, links and visibility are
        /// set for whatever the query returned.
        /// </summary>
        private static void FormatResultGrid(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Result];
            // Zero width hides the row headers; the Include column gets an empty title because
            // clicking its header selects all rows.
            grid.RowHeaders.Width = 0;
            grid.CheckBoxColumns[DataTable.Result.Columns.Include].TitleObject.Caption = string.Empty;

            var bpCode = grid.EditTextColumns[DataTable.Result.Columns.BpCode];
            bpCode.TitleObject.Caption = SboTranslation.BpCode;
            bpCode.LinkedObjectType = "2";
            bpCode.TitleObject.Sortable = true;
            bpCode.Editable = false;

            var bpName = grid.EditTextColumns[DataTable.Result.Columns.BpName];
            bpName.TitleObject.Caption = SboTranslation.BpName;
            bpName.TitleObject.Sortable = true;
            bpName.Editable = false;

            // DocEntry stays in the table for selection and opening but is hidden from view.
            grid.EditTextColumns[DataTable.Result.Columns.DocEntry].Visible = false;

            var docNum = grid.EditTextColumns[DataTable.Result.Columns.DocNum];
            docNum.TitleObject.Caption = SboTranslation.Document;
            docNum.LinkedObjectType = "143";
            docNum.TitleObject.Sortable = true;
            docNum.Editable = false;

            // The Type column is set up as a combo column but hidden.
            var type = grid.ComboBoxColumns[DataTable.Result.Columns.Type];
            type.TitleObject.Caption = Translation.DocumentType;
            type.DisplayType = BoComboDisplayType.cdt_both;
            type.TitleObject.Sortable = true;
            type.Editable = false;
            type.Visible = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Derives the object type from the table name in the payment-type combo; almost every
        /// other method depends on this value.
        /// </summary>
        private static string GetObjectType(B1Form eventForm)
        {
            return ObjectType.GetFromTable(eventForm.ComboBoxes[ComboBox.PaymentType].GetDataSourceValueAsString());
        }

        #endregion

        //HELP

        #region Overrides of AddonForm

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Sets the help topic after the base handler has run.
            e.TopicId = "MasterDataManagers";
        }

        #endregion
    }
}
