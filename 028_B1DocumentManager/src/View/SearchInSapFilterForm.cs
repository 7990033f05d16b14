namespace B1DocumentManager.View
{
    using System.Collections.Generic;
    using B1DocumentManager.Control;
    using B1DocumentManager.LRF;
    using B1DocumentManager.Model;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;
    using SAPbouiCOM;
    using SBO.UI.FormItems;

    /// <summary>
    /// Search In Sap filter form
    /// </summary>
    public class SearchInSapFilterForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form Type for SearchInSapFilter form.
        /// </summary>
        public const string FormType = "BOY_95_SISFF";

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchInSapFilterForm"/> class.
        /// </summary>
        /// <param name="addonData">The add-on data.</param>
        public SearchInSapFilterForm(AddonData addonData)
            : base(addonData)
        {
            this.DefinedFormType = FormType;
        }

        #region Event handling

        /// <summary>
        /// Event handler that gets called whenever an item event occures.
        /// </summary>
        /// <param name="pVal">
        /// Information about the event and item.
        /// </param>
        /// <param name="eventForm">
        /// The form from which the event was sent.
        /// </param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // The base handler receives events for every form type, so only events from this
            // dialog are acted on.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Ok))
                {
                    // The selection is read before the dialog closes, because the data table
                    // belongs to this form and is gone once it is closed.
                    List<string> selectedObjectTypes = GetSelectedObjectTypes(eventForm);
                    // The parent form UID is read now for the same reason: the user data source
                    // lives on this form.
                    string parentFormUid = eventForm.UserDatasources[UserdataSource.ParentFormUid].ValueAsString;

                    eventForm.Close();

                    // The parent may have been closed while this dialog was open; only when it is
                    // still open is it updated, through the active form.
                    if (B1Form.IsFormOpen(parentFormUid, true))
                    {
                        // After this dialog closes, the reopened parent is expected to be the
                        // active form, so the selection is handed to it.
                        SearchForm.UpdateSelectedObjectTypes(B1Form.ActiveForm, selectedObjectTypes);
                    }
                }
                else if (pVal.IsItemPressed(Button.SaveAsDefault))
                {
                    // Saves the current selection as the default without closing the dialog, so
                    // the user can still press OK or Cancel afterwards.
                    SearchableBusinessObjectController.Update(GetSelectedObjectTypes(eventForm));
                    Notification.StatusbarSuccess(Translation.SelectionSaved);
                }
            }
        }

        #endregion

        #region UI preperation functions
        /// <summary>
        /// Gets the selected object types.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <returns>
        /// A list with types that has been selected.
        /// </returns>
        private static List<string> GetSelectedObjectTypes(B1Form eventForm)
        {
            // Holds each checked object type once, in grid row order; an empty list means nothing
            // is checked.
            List<string> selectedObjectTypes = new List<string>();

            B1DataTable dataTable = eventForm.DataTables[DataTable.ObjectTypes.Uid];

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // The check box column stores "Y" or "N", as written when the table is filled.
                if (dataTable.GetValueAsString(DataTable.ObjectTypes.Columns.Checked, i) == "Y")
                {
                    string objectType = dataTable.GetValueAsString(DataTable.ObjectTypes.Columns.ObjectType, i);

                    // A type that appears on more than one row is kept only once, so the saved
                    // default has no duplicates.
                    if (!selectedObjectTypes.Contains(objectType))
                    {
                        selectedObjectTypes.Add(objectType);
                    }
                }
            }

            return selectedObjectTypes;
        }

        /// <summary>
        /// Opens the form.
        /// </summary>
        /// <param name="parentFormUid">UID of the parent form.</param>
        /// <param name="selectedObjectTypes">The selected object types.</param>
        public static void OpenForm(string parentFormUid, List<string> selectedObjectTypes)
        {
            // Either loads the cached form layout or builds and caches it; in both cases the data
            // table starts with no rows here.
            B1Form eventForm = DesignForm();

            // Freezing keeps the grid from redrawing for each row while it is filled and
            // formatted.
            using (eventForm.Freeze())
            {
                eventForm.UserDatasources[UserdataSource.ParentFormUid].ValueAsString = parentFormUid;
                // The table must be filled before the grid is formatted, because FormatGrid sizes
                // the columns to their content.
                FillDataTableWithAllObjectTypesAndMarkSelected(eventForm, selectedObjectTypes);
                FormatGrid(eventForm);
            }
        }

        /// <summary>
        /// Formats the grid.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void FormatGrid(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.ObjectTypes];

            grid.CheckBoxColumns[DataTable.ObjectTypes.Columns.Checked].TitleObject.Caption = string.Empty;
            var objectTypeColumn = grid.ComboBoxColumns[DataTable.ObjectTypes.Columns.ObjectType];
            objectTypeColumn.Editable = false;
            objectTypeColumn.TitleObject.Caption = SboTranslation.Type;

            // Valid values are only set while the combo column has none, so a form that already
            // has them does not receive the list again.
            if (objectTypeColumn.ValidValues.Count == 0)
            {
                // Showing descriptions turns the stored type codes into readable names while the
                // data table keeps the codes.
                objectTypeColumn.DisplayType = BoComboDisplayType.cdt_Description;

                Dictionary<string, string> objectTypes = new Dictionary<string, string>
                {
                    { "23", SboTranslation.Quotation },
                    { "17", SboTranslation.SalesOrder },
                    { "15", SboTranslation.Delivery },
                    { "16", SboTranslation.Return },
                    { "203", SboTranslation.ArDownPayment },
                    { "13", SboTranslation.ArInvoice },
                    { "14", SboTranslation.ArCreditMemo },
                    { "19", SboTranslation.ApCreditMemo },
                    { "204", SboTranslation.ApDownPayment },
                    { "20", SboTranslation.GoodsReceiptPo },
                    { "18", SboTranslation.ApInvoice }
                };

                // This type is offered only where SboVersion reports support for it, and it must
                // match the same check in GetAllObjectTypes so every row has a readable name.
                if (SboVersion.IsPurchaseQuotationSupported())
                {
                    objectTypes.Add("540000006", SboTranslation.PurchaseQuotation);
                }

                objectTypes.Add("22", SboTranslation.PurchaseOrder);
                objectTypes.Add("21", SboTranslation.GoodsReturns);
                objectTypes.Add("33", SboTranslation.Activity);
                objectTypes.Add("2", SboTranslation.BusinessPartner);
                objectTypes.Add("4", SboTranslation.Item);
                objectTypes.Add("97", SboTranslation.SalesOpportunity);
                objectTypes.Add("191", SboTranslation.ServiceCall);
                objectTypes.Add("24", SboTranslation.IncomingPayment);
                objectTypes.Add("46", SboTranslation.OutgoingPayment);
                objectTypes.Add("202", SboTranslation.ProductionOrder);
                objectTypes.Add("171", SboTranslation.Employee);

                // Each code that GetAllObjectTypes can put in the table needs an entry here, or
                // that row shows its raw code.
                objectTypeColumn.SetValidValues(objectTypes);
            }

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Fills the datatable with all object types and mark selected.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="selectedObjectTypes">The selected object types.</param>
        private static void FillDataTableWithAllObjectTypesAndMarkSelected(B1Form eventForm, List<string> selectedObjectTypes)
        {
            B1DataTable datatable = eventForm.DataTables[DataTable.ObjectTypes.Uid];

            List<string> allObjectTypes = GetAllObjectTypes();

            // All rows are added in one call, so row i lines up with allObjectTypes[i] in the loop
            // below.
            datatable.Rows.Add(allObjectTypes.Count);

            for (int i = 0; i < allObjectTypes.Count; i++)
            {
                string currentObjectType = allObjectTypes[i];

                datatable.SetValue(DataTable.ObjectTypes.Columns.ObjectType, i, currentObjectType);
                // Types passed in that are not in the full list get no row, so they fall out of
                // the selection after OK.
                datatable.SetValue(DataTable.ObjectTypes.Columns.Checked, i, selectedObjectTypes.Contains(currentObjectType) ? "Y" : "N");
            }
        }

        /// <summary>
        /// Gets all object types.
        /// </summary>
        /// <returns>
        /// All possible object types.
        /// </returns>
        private static List<string> GetAllObjectTypes()
        {
            // This order sets the grid row order; it is kept apart from the combo valid values,
            // which only give the names.
            List<string> allObjectTypes = new List<string>
            {
                "2",
                "4",
                "171",
                "33",
                "97",
                "23",
                "17",
                "15",
                "16",
                "13",
                "14",
                "203"
            };

            // Needs the same version check as in FormatGrid so the row and its name appear
            // together.
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                allObjectTypes.Add("540000006");
            }

            allObjectTypes.Add("22");
            allObjectTypes.Add("20");
            allObjectTypes.Add("21");
            allObjectTypes.Add("18");
            allObjectTypes.Add("19");
            allObjectTypes.Add("204");
            allObjectTypes.Add("191");
            allObjectTypes.Add("24");
            allObjectTypes.Add("46");
            allObjectTypes.Add("202");

            return allObjectTypes;
        }
        #endregion

        #region UI Designing

        /// <summary>
        /// Designs the form.
        /// </summary>
        /// <returns>
        /// The design form.
        /// </returns>
        private static B1Form DesignForm()
        {
            // GetFromXml returns null when there is no cached layout; only then is the form built
            // and saved, so later openings reuse it.
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.SearchInSapFilter, FormType, BoFormBorderStyle.fbs_Fixed, 430, 480);

                // The 254-character text field holds the parent form UID, which is read back when
                // OK is pressed.
                eventForm.UserDatasources.Add(UserdataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);

                B1DataTable dataTable = eventForm.DataTables.Add(DataTable.ObjectTypes.Uid);
                // One character is enough for the "Y"/"N" checked flag.
                dataTable.Columns.Add(DataTable.ObjectTypes.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.ObjectTypes.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 20);

                B1Grid grid = eventForm.Grids.Add(Grid.ObjectTypes, dataTable, 400, 400, BoMatrixSelect.ms_None);

                eventForm.Buttons.AddBottomRight(Button.SaveAsDefault, Translation.SaveAsMyDefault, 150);
                eventForm.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                eventForm.Buttons.AddCancel();

                grid.Move(5, 5);

                eventForm.AddSupportForHebrewLanguage();

                // Saves the built layout so later calls to GetFromXml can find it; changes above
                // need the cached layout to be rebuilt before they show.
                eventForm.SaveToXML();
            }

            return eventForm;
        }
        #endregion

        #region SBO.QuariFen
        /// <summary>
        /// Shows the help.
        /// </summary>
        /// <param name="eventForm">The form from which the event was fired.</param>
        /// <param name="e">The <see cref="SBO.QuariFen.Model.HelpEventArgs" /> instance containing the event data.</param>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Points help at the search topic, the same topic as the search form this dialog
            // filters.
            e.TopicId = "B1DMSearch";
        }
        #endregion

        #region Form, column and control names

        /// <summary>
        /// Button uids
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// The ok button
            /// </summary>
            public const string Ok = "BOY_5";

            /// <summary>
            /// The save as default button
            /// </summary>
            public const string SaveAsDefault = "BOY_7";
        }

        /// <summary>
        /// Data table uids
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// Information about ObjectTypeds and if they are selected or not.
            /// </summary>
            public struct ObjectTypes
            {
                /// <summary>
                /// The UId of the data table.
                /// </summary>
                public const string Uid = "BOY_1";

                /// <summary>
                /// Columns in the data table.
                /// </summary>
                public struct Columns
                {
                    /// <summary>
                    /// Type of the object.
                    /// </summary>
                    public const string ObjectType = "BOY_2";

                    /// <summary>
                    /// If the object is checked or not.
                    /// </summary>
                    public const string Checked = "BOY_6";
                }
            }
        }

        /// <summary>
        /// Grid uids
        /// </summary>
        private struct Grid
        {
            /// <summary>
            /// The object types
            /// </summary>
            public const string ObjectTypes = "BOY_3";
        }

        /// <summary>
        /// Userdata sources
        /// </summary>
        private struct UserdataSource
        {
            /// <summary>
            /// The parent form uid
            /// </summary>
            public const string ParentFormUid = "BOY_4";
        }

        #endregion
    }
}
