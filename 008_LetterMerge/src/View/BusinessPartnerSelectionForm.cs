/*
 * Builds and runs an SAP Business One dialog that picks business partners for a
 * MassLetterMergeForm, either from simple filters with property checkboxes (pane 1) or from a
 * typed WHERE clause over OCRD (pane 3). OpenForm builds or loads the form through DesignForm,
 * stores the opener's UniqueID and fills the combo boxes and the property grid. EventItem then
 * routes each click to a private handler. GetTemplateSql turns the current form state into SQL for
 * both the preview and saved templates. Templates are saved and removed through
 * BusinessPartnerSelectionController; the ticked partners go back to the opening form.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using LetterMerge.Control;
using LetterMerge.LRF;
using LetterMerge.Model;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace LetterMerge.View
{
    /// <summary>
    /// Every member here is static apart from the constructor and the two overrides, so all state
    /// lives on the B1Form passed in: its data tables, data sources, pane level and item values.
    /// </summary>
    public class BusinessPartnerSelectionForm : ModuleFormAdapter
    {
        #region Members

        /// <summary>
        /// Folder tabs are created by DesignForm under this prefix, and EventItem tells them apart
        /// by the suffixes "_0" and "_1".
        /// </summary>
        private struct Folders
        {
            public const string FolderPrefix = "BOY_20";
        }

        private struct ChooseFromList
        {
            public const string Project = "BOY_CFL1";
        }

        /// <summary>
        /// Item and data table IDs for the two grids. The column names are also the SQL column
        /// aliases in OpenForm, so the query output binds straight to these columns.
        /// </summary>
        private struct Grid
        {
            public struct Properties
            {
                /// <summary>
                /// Property grid: one row per property group, with an Include checkbox whose ticks
                /// drive the QryGroup filter in GetTemplateSql.
                /// </summary>
                public const string Uid = "BOY_20_06";
                public struct DataTable
                {
                    public const string Uid = "BOY_20_07";

                    public struct Columns
                    {
                        public const string CheckBox = "CHECKBOX";
                        public const string Property = "PROPERTY";
                    }
                }
            }

            /// <summary>
            /// Partner grid: filled by PreviewBusinessPartners, and its ticked rows are what
            /// SelectBusinessPartners returns to the opener.
            /// </summary>
            public struct BusinessPartners
            {
                public const string Uid = "BOY_20_04";

                public struct DataTable
                {
                    public const string Uid = "BOY_20_05";

                    public struct Columns
                    {
                        /// <summary>
                        /// Holds "Y" or "N" per row. It is read by SelectBusinessPartners and
                        /// toggled in bulk by SelectAllNoneBusinessPartners.
                        /// </summary>
                        public const string Include = "INKLUDER";
                        public const string CardCode = "CARDCODE";
                        public const string CardName = "CARDNAME";
                        public const string CardType = "CARDTYPE";
                    }
                }
            }
        }

        /// <summary>
        /// The four filter combo boxes get a blank first entry in OpenForm; a blank selection means
        /// that GetTemplateSql adds no condition for that filter.
        /// </summary>
        private struct ComboBoxes
        {
            public const string Template = "BOY_20_25";
            public const string BusinessPartnerGroup = "BOY_20_11";
            public const string Country = "BOY_20_10";
            public const string BusinessPartnerType = "BOY_20_12";
            public const string SalesEmployee = "BOY_20_14";
        }

        private struct Rectangles
        {
            public const string TemplateManager = "BOY_20_38";
        }

        private struct EditTexts
        {
            /// <summary>
            /// Text area on pane 3. Its text is appended as-is after the fixed OCRD SELECT when the
            /// advanced pane is active.
            /// </summary>
            public const string SqlBox = "BOY_20_03";
            public const string BusinessPartnerSelectionName = "BOY_20_21";
            public const string Project = "BOY_20_13";
        }

        private struct Buttons
        {
            public const string Preview = "BOY_20_33";
            public const string AddTemplate = "BOY_20_15";
            public const string RemoveTemplate = "BOY_20_28";
            public const string UpdateTemplate = "BOY_20_29";
            public const string Ok = "BOY_20_35";
        }

        private struct OptionButtons
        {
            public const string And = "BOY_20_30";
            public const string Or = "BOY_20_31";
        }

        private struct CheckBoxes
        {
            public const string IgnoreProperties = "BOY_20_32";
        }

        /// <summary>
        /// These values equal the pane numbers passed to AddToPane in DesignForm. Pane 1 holds the
        /// simple filters and pane 3 holds the SQL box, so setting PaneLevel to one of them shows
        /// that group of items.
        /// </summary>
        private struct Panelevel
        {
            public const int Simple = 1;
            public const int Advanced = 3;
        }

        /// <summary>
        /// Stores the UniqueID of the form that called OpenForm, so this dialog can find and
        /// refresh its opener when it closes.
        /// </summary>
        private struct UserDataSources
        {
            public const string Parent = "BOY_20_08";
        }

        private struct StaticTexts
        {
            public const string Template = "BOY_20_16";
            public const string TemplateName = "BOY_20_39";
            public const string TemplateManager = "BOY_20_40";
            public const string BusinessPartnerGroup = "BOY_20_17";
            public const string Country = "BOY_20_18";
            public const string BusinessPartnerType = "BOY_20_22";
            public const string Project = "BOY_20_23";
            public const string SalesEmployee = "BOY_20_24";
            public const string SqlTipPart1 = "BOY_20_34";
            public const string SqlTipPart2 = "BOY_20_37";
        }

        /// <summary>
        /// Used as the defined form type, as the key for loading the cached XML design, and to
        /// filter events in EventItem.
        /// </summary>
        public const string FormType = "BOY_20_FSK";

        #endregion Members

        #region Constructors

        /// <summary>
        /// Registers the form type with the adapter base so events for this form type reach
        /// EventItem.
        /// </summary>
        public BusinessPartnerSelectionForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        #region Event of Form

        /// <summary>
        /// Handles item events by testing each case in turn; the first matching branch wins, so the
        /// order of the else-if chain matters where conditions overlap.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Runs on every event before the form type check and is handed the form type
            // explicitly, so column selection stays off in both grids.
            pVal.DisableGridColumnSelect(FormType, Grid.BusinessPartners.Uid);
            pVal.DisableGridColumnSelect(FormType, Grid.Properties.Uid);
            if (pVal.FormTypeEx == FormType)
            {
                // Suffix "_1" shows the simple filter pane and "_0" the advanced SQL pane. Save
                // and reload use this pane level to decide which SQL to build.
                if (pVal.IsItemPressed(Folders.FolderPrefix + "_1"))
                {
                    eventForm.PaneLevel = Panelevel.Simple;
                }
                else if (pVal.IsItemPressed(Folders.FolderPrefix + "_0"))
                {
                    eventForm.PaneLevel = Panelevel.Advanced;
                }
                else if (pVal.IsComboSelect(ComboBoxes.Template))
                {
                    SelectBusinessPartnerSelection(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.AddTemplate))
                {
                    AddUpdateBusinessPartnerSelection(eventForm, false);
                }
                else if (pVal.IsItemPressed(Buttons.UpdateTemplate))
                {
                    // Updating needs a chosen template, because AddUpdateBusinessPartnerSelection
                    // looks up the existing selection by the combo's value.
                    if (eventForm.ComboBoxes[ComboBoxes.Template].Selected != null)
                    {
                        AddUpdateBusinessPartnerSelection(eventForm, true);
                        eventForm.Update();
                    }
                }
                else if (pVal.IsItemPressed(Buttons.RemoveTemplate))
                {
                    RemoveBusinessPartnerSelection(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Preview))
                {
                    PreviewBusinessPartners(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Ok))
                {
                    SelectBusinessPartners(eventForm);
                }
                else if (pVal.IsItemPressed("2"))
                {
                    UpdateParentFormsBpSelectionCombobox(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ColUID == Grid.Properties.DataTable.Columns.CheckBox && pVal.BeforeAction && pVal.Row == -1)
                {
                    SelectAllNoneProperties(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ColUID == Grid.BusinessPartners.DataTable.Columns.Include && pVal.BeforeAction && pVal.Row == -1)
                {
                    SelectAllNoneBusinessPartners(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ColUID == Grid.Properties.DataTable.Columns.CheckBox && pVal.BeforeAction && pVal.Row != -1)
                {
                    eventForm.CheckBoxes[CheckBoxes.IgnoreProperties].Checked = false;
                }
                else if (pVal.IsChooseFromList(EditTexts.Project, ChooseFromList.Project))
                {
                    // Takes the project code from the chosen record and writes it to the bound
                    // data source of the project field, not just to the display.
                    var prjCode = pVal.SelectedObjects.GetValueAsString("PrjCode");
                    eventForm.EditTexts[EditTexts.Project].SetDatasourceValue(prjCode);
                    // Changing a bound value by code does not by itself mark the form dirty, so a
                    // form in OK mode is switched to update mode to reflect the change.
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Joins the Include value of every property row in grid order, for example rows Y, N, Y
        /// give "YNY". Character position i (0-based) stands for QryGroup i+1 in GetTemplateSql and
        /// is stored as the template's Properties string.
        /// </summary>
        private static string GetPropertyString(B1Form eventForm)
        {
            var propertyString = string.Empty;
            var propertyDataTable = eventForm.DataTables[Grid.Properties.DataTable.Uid];
            for (var i = 0; i < propertyDataTable.Rows.Count; i++)
            {
                propertyString += propertyDataTable.GetValueAsString(Grid.Properties.DataTable.Columns.CheckBox, i);
            }
            return propertyString;
        }

        /// <summary>
        /// Header toggle for the partner grid: if any row is ticked, every row is unticked,
        /// otherwise every row is ticked. The first loop stops at the first "Y" it finds.
        /// </summary>
        private static void SelectAllNoneBusinessPartners(B1Form eventForm)
        {
            var businessPartnerDataTable = eventForm.DataTables[Grid.BusinessPartners.DataTable.Uid];
            var allAreSelected = false;
            for (var i = 0; allAreSelected == false && i < businessPartnerDataTable.Rows.Count; i++)
            {
                if (businessPartnerDataTable.GetValueAsString(Grid.BusinessPartners.DataTable.Columns.Include, i) == "Y")
                {
                    allAreSelected = true;
                }
            }
            // Freezing the form while writing row by row avoids a redraw per row; the using block
            // unfreezes it even if a write throws.
            using (eventForm.Freeze())
            {
                for (var i = 0; i < businessPartnerDataTable.Rows.Count; i++)
                {
                    businessPartnerDataTable.SetValue(Grid.BusinessPartners.DataTable.Columns.Include, i, allAreSelected ? "N" : "Y");
                }
            }
        }

        /// <summary>
        /// Same toggle as for partners, but on the property grid: any ticked row leads to all "N",
        /// otherwise all "Y". An empty grid does nothing.
        /// </summary>
        private static void SelectAllNoneProperties(B1Form eventForm)
        {
            var propertyDataTable = eventForm.DataTables[Grid.Properties.DataTable.Uid];
            var allSelected = false;
            for (var i = 0; allSelected == false && i < propertyDataTable.Rows.Count; i++)
            {
                if (propertyDataTable.GetValueAsString(Grid.Properties.DataTable.Columns.CheckBox, i) == "Y")
                {
                    allSelected = true;
                }
            }
            using (eventForm.Freeze())
            {
                for (var i = 0; i < propertyDataTable.Rows.Count; i++)
                {
                    propertyDataTable.SetValue(Grid.Properties.DataTable.Columns.CheckBox, i, allSelected ? "N" : "Y");
                }
            }
        }

        /// <summary>
        /// Resolves the opener from the stored UniqueID before closing this form, because after
        /// Close the user data source can no longer be read. It returns the opener so
        /// SelectBusinessPartners can fill its grid.
        /// </summary>
        private static B1Form UpdateParentFormsBpSelectionCombobox(B1Form eventForm)
        {
            var parentForm = B1Form.GetForm(eventForm.UserDatasources[UserDataSources.Parent].ValueAsString);
            eventForm.Close();
            parentForm.Select();
            MassLetterMergeForm.RefreshBusinessPartnerSelection(parentForm);
            return parentForm;
        }

        /// <summary>
        /// Builds a BusinessPartner for each row whose Include value is "Y", keeping grid order,
        /// and passes the list to the opener's grid. With no ticked rows it only shows a warning
        /// and leaves this form open.
        /// </summary>
        private static void SelectBusinessPartners(B1Form eventForm)
        {
            IList<BusinessPartner> selectedBusinessPartners = new List<BusinessPartner>();
            var businessPartnerDataTable = eventForm.DataTables[Grid.BusinessPartners.DataTable.Uid];
            for (var i = 0; i < businessPartnerDataTable.Rows.Count; i++)
            {
                if (businessPartnerDataTable.GetValueAsString(Grid.BusinessPartners.DataTable.Columns.Include, i) == "Y")
                {
                    var cardCode = businessPartnerDataTable.GetValueAsString(Grid.BusinessPartners.DataTable.Columns.CardCode, i);
                    var cardName = businessPartnerDataTable.GetValueAsString(Grid.BusinessPartners.DataTable.Columns.CardName, i);
                    var cardType = businessPartnerDataTable.GetValueAsString(Grid.BusinessPartners.DataTable.Columns.CardType, i);

                    selectedBusinessPartners.Add(new BusinessPartner(cardCode, cardName, cardType));
                }
            }
            if (selectedBusinessPartners.Count > 0)
            {
                // Closing this form, finding the opener and filling its grid all run inside this
                // try block, so any exception from them leads to one message box whose text says
                // the opening form was closed.
                try
                {
                    MassLetterMergeForm.PopulateGrid(UpdateParentFormsBpSelectionCombobox(eventForm), selectedBusinessPartners, true);
                }
                catch
                {
                    Notification.MessageBox(Translation.TheFormThatOpenedThisFormHasBeenClosed);
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoBusinessPartnersSelected);
            }
        }

        /// <summary>
        /// Returns the cached form when GetFromXml finds one; only when it returns null is the form
        /// built in code and saved as XML, so later opens skip the layout work below.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.BpSelectionAdvanced, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 630, 500, false);
                // Links the project choose-from-list to the project object type, so the list
                // offers project codes and returns the PrjCode field used in EventItem.
                eventForm.ChooseFromLists.Add(ChooseFromList.Project, ((int)BoLinkedObject.lf_ProjectCode).ToString());

                // Most edit fields, combo boxes, option buttons and the checkbox are bound to this
                // table, so loading a template with a DB data source query fills them all at once.
                eventForm.DBDatasources.Add("@BOY_20_SKA");
                eventForm.UserDatasources.Add(UserDataSources.Parent, BoDataType.dt_LONG_TEXT, 100);

                var templateStaticText = eventForm.StaticTexts.Add(StaticTexts.Template, SboTranslation.Template, 70);
                var templateNameStaticText = eventForm.StaticTexts.Add(StaticTexts.TemplateName, SboTranslation.Name, 70);
                var templateManagerStaticText = eventForm.StaticTexts.Add(StaticTexts.TemplateManager, Translation.TemplateManager, 120);
                var businessPartnerGroupStaticText = eventForm.StaticTexts.AddToPane(1, StaticTexts.BusinessPartnerGroup, SboTranslation.Group);
                var countryStaticText = eventForm.StaticTexts.AddToPane(1, StaticTexts.Country, SboTranslation.Country);
                var businessPartnerTypeStaticText = eventForm.StaticTexts.AddToPane(1, StaticTexts.BusinessPartnerType, SboTranslation.BpType);
                var projectStaticText = eventForm.StaticTexts.AddToPane(1, StaticTexts.Project, SboTranslation.Project);
                var salesEmployeeStaticText = eventForm.StaticTexts.AddToPane(1, StaticTexts.SalesEmployee, SboTranslation.SalesEmployee);
                // These two labels show the user the fixed SELECT that GetTemplateSql puts before
                // the SQL box text in advanced mode.
                var sqlPart1StaticText = eventForm.StaticTexts.AddToPane(3, StaticTexts.SqlTipPart1, "SELECT OCRD.CardCode, OCRD.CardName,", 300);
                var sqlPart2StaticText = eventForm.StaticTexts.AddToPane(3, StaticTexts.SqlTipPart2, "OCRD.CardType FROM OCRD", 300);

                var addButton = eventForm.Buttons.Add(Buttons.AddTemplate, Translation.AddWithShortcut);
                var updateButton = eventForm.Buttons.Add(Buttons.UpdateTemplate, Translation.UpdateWithShortcut);
                var removeButton = eventForm.Buttons.Add(Buttons.RemoveTemplate, Translation.DeleteWithShortcut);
                eventForm.Buttons.AddBottomRight(Buttons.Preview, Translation.PreviewWithShortcut);
                eventForm.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                eventForm.Buttons.AddCancel("2", SboTranslation.Cancel);

                var businessPartnersDataTable = eventForm.DataTables.Add(Grid.BusinessPartners.DataTable.Uid);
                // Include is one character wide because it only ever holds "Y" or "N". CardCode is
                // 15 and CardName 100 characters wide.
                businessPartnersDataTable.Columns.Add(Grid.BusinessPartners.DataTable.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                businessPartnersDataTable.Columns.Add(Grid.BusinessPartners.DataTable.Columns.CardCode, BoFieldsType.ft_AlphaNumeric, 15);
                businessPartnersDataTable.Columns.Add(Grid.BusinessPartners.DataTable.Columns.CardName, BoFieldsType.ft_AlphaNumeric, 100);
                businessPartnersDataTable.Columns.Add(Grid.BusinessPartners.DataTable.Columns.CardType, BoFieldsType.ft_AlphaNumeric, 20);
                var businessPartnersGrid = eventForm.Grids.Add(Grid.BusinessPartners.Uid, businessPartnersDataTable, 315, 425, BoMatrixSelect.ms_Auto);

                var prefixDataTable = eventForm.DataTables.Add(Grid.Properties.DataTable.Uid);
                prefixDataTable.Columns.Add(Grid.Properties.DataTable.Columns.Property, BoFieldsType.ft_AlphaNumeric, 50);
                // Typed ft_Text with length 1 so the grid can show it as a checkbox column holding
                // "Y" or "N", which OpenForm reads back through CheckBoxColumns.
                prefixDataTable.Columns.Add(Grid.Properties.DataTable.Columns.CheckBox, BoFieldsType.ft_Text, 1);
                var prefixGrid = eventForm.Grids.AddToPane(1, Grid.Properties.Uid, prefixDataTable, 175, 150, BoMatrixSelect.ms_Auto);

                var sqlTextBox = eventForm.EditTexts.AddTextAreaToPane(3, EditTexts.SqlBox, "SqlBox", "@BOY_20_SKA", "U_BOY_20_SQLB", 285, 270, true);

                var nameEditText = eventForm.EditTexts.Add(EditTexts.BusinessPartnerSelectionName, SboTranslation.Name, "@BOY_20_SKA", "Name", 120);
                var projectEditText = eventForm.EditTexts.AddToPane(1, EditTexts.Project, SboTranslation.Project, "@BOY_20_SKA", "U_BOY_20_PROJ", 49);
                projectEditText.SetChooseFromList(ChooseFromList.Project, "PrjCode");

                var countryComboBox = eventForm.ComboBoxes.AddToPane(1, ComboBoxes.Country, true, "@BOY_20_SKA", "U_BOY_20_LAND", 49);
                var templateComboBox = eventForm.ComboBoxes.Add(ComboBoxes.Template, true, "@BOY_20_SKA", "Code", 120);
                var businessPartnerGroupComboBox = eventForm.ComboBoxes.AddToPane(1, ComboBoxes.BusinessPartnerGroup, true, "@BOY_20_SKA", "U_BOY_20_GRUP", 49);
                var businessPartnerTypeComboBox = eventForm.ComboBoxes.AddToPane(1, ComboBoxes.BusinessPartnerType, true, "@BOY_20_SKA", "U_BOY_20_FPTY", 49);
                var salesEmployeeComboBox = eventForm.ComboBoxes.AddToPane(1, ComboBoxes.SalesEmployee, true, "@BOY_20_SKA", "U_BOY_20_SAMB", 49);

                // Both option buttons are bound to the same field, and the Or button is grouped
                // with And, so only one can be selected at a time.
                var andLogicOptionButton = eventForm.OptionBtns.AddToPane(1, OptionButtons.And, SboTranslation.And, "@BOY_20_SKA", "U_BOY_20_OGEL", string.Empty);
                var orLogicOptionButton = eventForm.OptionBtns.AddToPane(1, OptionButtons.Or, SboTranslation.Or, "@BOY_20_SKA", "U_BOY_20_OGEL", OptionButtons.And);

                var ignorePropertiesCheckBox = eventForm.CheckBoxes.AddToPane(1, CheckBoxes.IgnoreProperties, Translation.IgnoreProperties, "@BOY_20_SKA", "U_BOY_20_IGPR", 120);

                var templateManagerRectangle = eventForm.Rectangles.Add(Rectangles.TemplateManager, 275, 80);

                // Advanced is added before Simple, and each tab is created under the shared folder
                // prefix.
                var tabNames = new TabNames();
                tabNames.Add(SboTranslation.Advanced);
                tabNames.Add(Translation.Simple);

                eventForm.Folders.AddRange(Folders.FolderPrefix, tabNames, 275, 315, 330, 100);

                // Gives the five simple-pane filters the same width so the labels placed to their
                // left by the code below line up.
                businessPartnerTypeComboBox.Width = 82;
                businessPartnerGroupComboBox.Width = 82;
                countryComboBox.Width = 82;
                projectEditText.Width = 82;
                salesEmployeeComboBox.Width = 82;

                // Absolute position of the template manager box; the template label, combo box,
                // name field and Add/Update/Remove buttons are then placed relative to each other.
                templateManagerRectangle.Top = 15;
                templateManagerRectangle.Left = 330;
                templateStaticText.Left = 335;
                templateStaticText.Top = 20;
                templateManagerStaticText.PlaceAboveEx(templateStaticText);
                templateManagerStaticText.Move(-10, -5);
                templateComboBox.PlaceRightTo(templateStaticText);
                templateComboBox.Move(-20, 0);
                templateStaticText.LinkTo(templateComboBox);
                templateNameStaticText.PlaceBelow(templateStaticText);
                templateNameStaticText.Move(0, 5);
                nameEditText.PlaceBelow(templateComboBox);
                templateNameStaticText.LinkTo(nameEditText);
                nameEditText.Move(0, 5);
                addButton.PlaceRightTo(templateComboBox, 10);
                updateButton.PlaceBelow(addButton, 5);
                removeButton.PlaceBelow(updateButton, 5);

                // The simple filters form a column: the group combo box is placed at a fixed
                // position and each next control is placed 5 points below the one before. Each
                // label is placed to its left, moved 85 points further left and linked to its
                // control.
                businessPartnerGroupComboBox.Left = 510;
                businessPartnerGroupComboBox.Top = 130;
                businessPartnerGroupComboBox.Move(0, 5);
                businessPartnerGroupStaticText.PlaceLeftTo(businessPartnerGroupComboBox);
                businessPartnerGroupStaticText.Move(-85, 0);
                businessPartnerGroupStaticText.LinkTo(businessPartnerGroupComboBox);

                countryComboBox.PlaceBelow(businessPartnerGroupComboBox);
                countryComboBox.Move(0, 5);
                countryStaticText.PlaceLeftTo(countryComboBox);
                countryStaticText.Move(-85, 0);
                countryStaticText.LinkTo(countryComboBox);

                businessPartnerTypeComboBox.PlaceBelow(countryComboBox);
                businessPartnerTypeComboBox.Move(0, 5);
                businessPartnerTypeStaticText.PlaceLeftTo(businessPartnerTypeComboBox);
                businessPartnerTypeStaticText.Move(-85, 0);
                businessPartnerTypeStaticText.LinkTo(businessPartnerTypeComboBox);

                projectEditText.PlaceBelow(businessPartnerTypeComboBox);
                projectEditText.Move(0, 5);
                projectStaticText.PlaceLeftTo(projectEditText);
                projectStaticText.Move(-85, 0);
                projectStaticText.LinkTo(projectEditText);

                salesEmployeeComboBox.PlaceBelow(projectEditText);
                salesEmployeeComboBox.Move(0, 5);
                salesEmployeeStaticText.PlaceLeftTo(salesEmployeeComboBox);
                salesEmployeeStaticText.Move(-85, 0);
                salesEmployeeStaticText.LinkTo(salesEmployeeComboBox);

                businessPartnersGrid.Move(6, 13);

                prefixGrid.Top = 270;
                prefixGrid.Left = 340;
                prefixGrid.Width += 80;

                // The checkbox and the And/Or buttons are placed above the property grid, since
                // they only affect how the ticked properties combine.
                ignorePropertiesCheckBox.PlaceAboveEx(prefixGrid);
                orLogicOptionButton.PlaceRightTo(ignorePropertiesCheckBox);
                andLogicOptionButton.PlaceAboveEx(orLogicOptionButton);

                sqlTextBox.Width = sqlTextBox.Width - 30;
                sqlTextBox.Height = sqlTextBox.Height - 5;

                // On the advanced pane the two SQL labels and the text area share the spot the
                // property grid takes on the simple pane.
                sqlPart1StaticText.Top = 130;
                sqlPart1StaticText.Left = 340;
                sqlPart2StaticText.PlaceBelow(sqlPart1StaticText);
                sqlTextBox.PlaceBelow(sqlPart2StaticText);

                eventForm.DefButton = Buttons.Preview; // Let's open up in simple mode, so this prevents non textbox buttons from being defaults - both in code and in XML.
                eventForm.AddSupportForHebrewLanguage();
                // Saving the built form lets GetFromXml return it on the next call, so any layout
                // change here only takes effect once the saved XML is rebuilt.
                eventForm.SaveToXML();
            }
            return eventForm;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens the dialog for the given opener form. The order matters: the opener's UniqueID is
        /// stored before any later step, the simple folder is clicked so the form starts on pane 1,
        /// and then lists and grid columns are set up inside one freeze.
        /// </summary>
        public static void OpenForm(B1Form eventForm)
        {
            var businessPartnerSelectionController = BusinessPartnerSelectionController.Instance;
            var businessPartnerSelectionForm = DesignForm();

            businessPartnerSelectionForm.UserDatasources[UserDataSources.Parent].ValueAsString = eventForm.UniqueID;
            businessPartnerSelectionForm.Folders[Folders.FolderPrefix + "_1"].Click();

            var bpDataGrid = businessPartnerSelectionForm.Grids[Grid.BusinessPartners.Uid];

            using (businessPartnerSelectionForm.Freeze())
            {
                var propertiesDataGrid = businessPartnerSelectionForm.Grids[Grid.Properties.Uid];

                var groups = businessPartnerSelectionForm.DataTables[Grid.Properties.DataTable.Uid];

                // Fills one row per property group with Include set to 'N', ordered by GroupCode.
                // GetTemplateSql maps row position to QryGroup number, so row 0 stands for
                // QryGroup1, row 1 for QryGroup2, and so on.
                groups.ExecuteQuery("SELECT GroupName AS " + Grid.Properties.DataTable.Columns.Property + ", 'N' AS " + Grid.Properties.DataTable.Columns.CheckBox + " FROM OCQG ORDER BY GroupCode");
                var selectionComboBox = businessPartnerSelectionForm.ComboBoxes[ComboBoxes.Template];

                // Fills the template combo box with the saved selections; picking one triggers
                // SelectBusinessPartnerSelection through EventItem.
                selectionComboBox.SetValidValues(businessPartnerSelectionController.GetBusinessPartnerSelectionsAsValidValues());

                var bpGroups = ValidValuesHelper.Common.BpGroups;
                // A blank key in front of the list lets the user choose no group, and
                // GetTemplateSql skips filters whose selected value is empty. The same is done for
                // countries and sales employees.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref bpGroups);
                businessPartnerSelectionForm.ComboBoxes[ComboBoxes.BusinessPartnerGroup].SetValidValues(bpGroups);

                var countries = ValidValuesHelper.Common.Countries;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref countries);
                businessPartnerSelectionForm.ComboBoxes[ComboBoxes.Country].SetValidValues(countries);

                // bp type (customer, supplier, leads)
                var bpTypes = businessPartnerSelectionForm.ComboBoxes[ComboBoxes.BusinessPartnerType];

                // The type codes C, S and L are compared against OCRD.CardType by GetTemplateSql,
                // and the blank entry means any type.
                var bpTypesKeyValuePair = new Dictionary<string, string>
                {
                    {string.Empty, string.Empty},
                    {"C", SboTranslation.Customer},
                    {"S", SboTranslation.Supplier},
                    {"L", SboTranslation.Lead},
                };
                bpTypes.SetValidValues(bpTypesKeyValuePair);

                var salesEmployees = ValidValuesHelper.Common.SalesEmployees;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref salesEmployees);
                businessPartnerSelectionForm.ComboBoxes[ComboBoxes.SalesEmployee].SetValidValues(salesEmployees);

                // Defaults: property matching uses OR, properties are ignored until a row is
                // ticked, and the SQL box holds a placeholder that PreviewBusinessPartners refuses
                // to run.
                businessPartnerSelectionForm.OptionBtns[OptionButtons.Or].Selected = true;
                businessPartnerSelectionForm.CheckBoxes[CheckBoxes.IgnoreProperties].Checked = true;
                businessPartnerSelectionForm.EditTexts[EditTexts.SqlBox].String = "WHERE...";

                propertiesDataGrid.EditTextColumns["RowsHeader"].Width = 22;
                // Header text and widths for the property grid; the property name column is
                // read-only so only the checkbox can be changed.
                var includeCb = propertiesDataGrid.CheckBoxColumns[Grid.Properties.DataTable.Columns.CheckBox];
                includeCb.Title = SboTranslation.Include;
                includeCb.Width = includeCb.Width - 48;
                var propertyEt = propertiesDataGrid.EditTextColumns[Grid.Properties.DataTable.Columns.Property];
                propertyEt.Title = SboTranslation.Property;
                propertyEt.Width = propertyEt.Width + 45;
                propertyEt.Editable = false;

                bpDataGrid.EditTextColumns["RowsHeader"].Width = 22;
                var bpCodeEt = bpDataGrid.EditTextColumns[Grid.BusinessPartners.DataTable.Columns.CardCode];
                bpCodeEt.Title = SboTranslation.BpCode;
                bpCodeEt.Editable = false;
                // The partner code column links to the business partner object, so each code opens
                // that partner's master record.
                bpCodeEt.LinkedObjectType = ((int)BoLinkedObject.lf_BusinessPartner).ToString();
                var bpNameEt = bpDataGrid.EditTextColumns[Grid.BusinessPartners.DataTable.Columns.CardName];
                bpNameEt.Title = SboTranslation.BpName;
                bpNameEt.Editable = false;
                bpNameEt.Width = bpNameEt.Width + 25;
                var includeCcb = bpDataGrid.CheckBoxColumns[Grid.BusinessPartners.DataTable.Columns.Include];
                includeCcb.Title = string.Empty;
                // Include is the only editable column of the partner grid, so the user can only
                // tick rows in or out of the result.
                includeCcb.Editable = true;
                var bpTypeCcb = bpDataGrid.ComboBoxColumns[Grid.BusinessPartners.DataTable.Columns.CardType];
                bpTypeCcb.Title = SboTranslation.BpType;
                bpTypeCcb.Editable = false;
                bpTypeCcb.Width = 60;
                // The type column shows the description for each stored code, for example "C"
                // shows as the customer text.
                bpTypeCcb.DisplayType = BoComboDisplayType.cdt_Description;

                // Valid values for the type column are added only when the column has none yet.
                if (bpTypeCcb.ValidValues.Count == 0)
                {
                    var keyValuePairs = new Dictionary<string, string>
                    {
                        {"C", SboTranslation.Customer},
                        {"L", SboTranslation.Lead},
                        {"S", SboTranslation.Supplier}
                    };
                    bpTypeCcb.SetValidValues(keyValuePairs);
                }

                // Refreshes the form and then sizes the partner grid columns, which have no rows
                // yet at this point.
                businessPartnerSelectionForm.Update();
                bpDataGrid.AutoResizeColumns();
            }
        }

        /// <summary>
        /// Deletes the template chosen in the combo box after the user confirms. On success the
        /// combo box is reloaded, then either its first entry is selected or, when none are left,
        /// its bound value is set to empty. An empty selection only gives a warning.
        /// </summary>
        private static void RemoveBusinessPartnerSelection(B1Form eventForm)
        {
            var rowCode = eventForm.ComboBoxes[ComboBoxes.Template].SelectedValue;
            if (rowCode != string.Empty)
            {
                if (Notification.Prompt("Are you sure you wish to remove the selected template"))
                {
                    var bpSelectionController = BusinessPartnerSelectionController.Instance;
                    if (bpSelectionController.RemoveBusinessPartnerSelection(rowCode))
                    {
                        Notification.StatusbarSuccess(Translation.TemplateDeleted);
                        eventForm.ComboBoxes[ComboBoxes.Template].Clear();
                        eventForm.ComboBoxes[ComboBoxes.Template].SetValidValues(bpSelectionController.GetBusinessPartnerSelectionsAsValidValues());
                        if (eventForm.ComboBoxes[ComboBoxes.Template].ValidValues.Count > 0)
                        {
                            eventForm.ComboBoxes[ComboBoxes.Template].SelectByIndex(0);
                        }
                        else
                        {
                            eventForm.ComboBoxes[ComboBoxes.Template].SetDatasourceValue(string.Empty);
                        }
                    }
                    else
                    {
                        Notification.StatusbarWarning(Translation.TemplateCouldNotBeDeleted);
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning("No template to delete");
            }
        }

        /// <summary>
        /// Loads a saved template into the form and then runs a preview, so picking a template
        /// shows its partners at once.
        /// </summary>
        private static void SelectBusinessPartnerSelection(B1Form eventForm)
        {
            var rowCode = eventForm.ComboBoxes[ComboBoxes.Template].SelectedValue;
            var dbDataSource = eventForm.DBDatasources["@BOY_20_SKA"];
            dbDataSource.Query(new B1Conditions("Code", rowCode)); // Unfortunately we must do this - or the get's will not be mapped right against the db
            var i = 0;
            using (eventForm.Freeze())
            {
                var propertyDataTable = eventForm.DataTables[Grid.Properties.DataTable.Uid];
                // Writes the stored property string back onto the grid one character per row, in
                // the order GetPropertyString wrote it: "Y" ticks a row and any other character
                // unticks it. For example "NY" unticks row 0 and ticks row 1.
                var eGenString = dbDataSource.GetValueAsString("U_BOY_20_EGEN");

                foreach (var c in eGenString)
                {
                    propertyDataTable.SetValue(Grid.Properties.DataTable.Columns.CheckBox, i, c == 'Y' ? "Y" : "N");
                    i++;
                }
                // "S" opens the simple pane and any other value the advanced pane, matching the
                // "S"/"A" written on save. Clicking the folder, rather than setting PaneLevel,
                // goes through the same folder handling as a user click.
                if (dbDataSource.GetValueAsString("U_BOY_20_OPBT") == "S")
                {
                    eventForm.Folders[Folders.FolderPrefix + "_1"].Click();
                }
                else
                {
                    eventForm.Folders[Folders.FolderPrefix + "_0"].Click();
                }

                var value = dbDataSource.GetValueAsString("U_BOY_20_OGEL");
                // "O" selects Or and any other value selects And, matching the "A"/"O" written by
                // AddUpdateBusinessPartnerSelection.
                if (value == "O")
                {
                    eventForm.OptionBtns[OptionButtons.Or].Selected = true;
                }
                else
                {
                    eventForm.OptionBtns[OptionButtons.And].Selected = true;
                }
            }
            PreviewBusinessPartners(eventForm);
        }

        /// <summary>
        /// Runs the SQL for the current form state and refills the partner grid with every match
        /// ticked. SQL errors are shown to the user and do not propagate.
        /// </summary>
        private static void PreviewBusinessPartners(B1Form eventForm)
        {
            var sql = GetTemplateSql(eventForm);

            // The placeholder "WHERE..." comes from OpenForm; if it is still anywhere in the SQL,
            // the advanced query is not run and an error message is shown instead.
            if (!sql.Contains("WHERE..."))
            {
                try
                {
                    var businessPartners = BusinessPartnerSelectionController.GetBusinessPartnersFromSql(sql);

                    var businessPartnersDataTable = eventForm.DataTables[Grid.BusinessPartners.DataTable.Uid];
                    using (var eventFrom = eventForm.Freeze())
                    {
                        var row = 0;
                        // Clears old rows, then adds one row per partner in a single call, so the
                        // loop only sets values by row index.
                        businessPartnersDataTable.Rows.Clear();
                        businessPartnersDataTable.Rows.Add(businessPartners.Count);
                        foreach (var businessPartner in businessPartners)
                        {
                            businessPartnersDataTable.SetValue(Grid.BusinessPartners.DataTable.Columns.CardCode, row, businessPartner.CardCode);
                            businessPartnersDataTable.SetValue(Grid.BusinessPartners.DataTable.Columns.CardName, row, businessPartner.CardName);
                            businessPartnersDataTable.SetValue(Grid.BusinessPartners.DataTable.Columns.CardType, row, businessPartner.CardType);
                            businessPartnersDataTable.SetValue(Grid.BusinessPartners.DataTable.Columns.Include, row, "Y");
                            // Shows progress every 25 rows, counting from 1: rows 0, 25 and 50
                            // give "1 of N", "26 of N" and "51 of N".
                            if (row % 25 == 0)
                            {
                                Notification.StatusbarWarning(Translation.FillingGridWithBusinessPartners + " " + (row + 1) + " " + Translation.Of + " " + businessPartners.Count);
                            }
                            row++;
                        }
                    }
                    Notification.Statusbar(Translation.PreviewCompleted, BoStatusBarMessageType.smt_Success);
                }
                catch (Exception exception)
                {
                    Notification.MessageBox(Translation.SqlError + ": " + exception.Message);
                }
            }
            else
            {
                Notification.MessageBox(Translation.SqlError + ": " + Translation.WhereClauseMustBePresentToRetriveAValidResult);
            }
        }

        /// <summary>
        /// Saves the current form state as a new template (doUpdate false) or over the chosen one
        /// (doUpdate true). A name is required; in update mode an unknown code gives null and
        /// nothing is saved or reported.
        /// </summary>
        private static void AddUpdateBusinessPartnerSelection(B1Form eventForm, bool doUpdate)
        {
            var currentValue = eventForm.ComboBoxes[ComboBoxes.Template].SelectedValue;
            var name = eventForm.EditTexts[EditTexts.BusinessPartnerSelectionName].Value;

            if (name != string.Empty)
            {
                var bpSelectionController = BusinessPartnerSelectionController.Instance;
                var bpSelection = doUpdate ? bpSelectionController.BusinessPartnerSelections.GetByCode(currentValue) : new BusinessPartnerSelection();

                if (bpSelection != null)
                {
                    // Code is taken from the combo box for both add and update, so a new template
                    // gets whatever code the combo box currently shows.
                    bpSelection.Code = currentValue;
                    bpSelection.Name = name;
                    bpSelection.BusinessPartnerGroup = eventForm.ComboBoxes[ComboBoxes.BusinessPartnerGroup].Selected.Value;
                    bpSelection.Country = eventForm.ComboBoxes[ComboBoxes.Country].Selected.Value;
                    bpSelection.BusinessPartnerType = eventForm.ComboBoxes[ComboBoxes.BusinessPartnerType].Selected.Value;
                    bpSelection.Project = eventForm.EditTexts[EditTexts.Project].ValueAsString;
                    bpSelection.SalesEmployee = eventForm.ComboBoxes[ComboBoxes.SalesEmployee].Selected.Value;
                    bpSelection.SqlBox = eventForm.EditTexts[EditTexts.SqlBox].Value;
                    bpSelection.Properties = GetPropertyString(eventForm);
                    // These single letters are what SelectBusinessPartnerSelection tests when
                    // reloading: "S" for the simple pane and "O" for Or.
                    bpSelection.SimpleAdvanced = eventForm.PaneLevel == Panelevel.Simple ? "S" : "A";
                    bpSelection.AndOr = eventForm.OptionBtns[OptionButtons.And].Selected ? "A" : "O";
                    bpSelection.IgnoreProperties = eventForm.CheckBoxes[CheckBoxes.IgnoreProperties].Checked ? "Y" : "N";
                    // The generated SQL is stored with the template, built from the same state as
                    // the fields above.
                    bpSelection.TemplateSql = GetTemplateSql(eventForm);

                    if (bpSelectionController.AddUpdateBusinessPartnerSelection(bpSelection, doUpdate))
                    {
                        if (doUpdate)
                        {
                            Notification.StatusbarSuccess(Translation.TheFollowingTemplateHasBeenUpdated + " " + name);
                        }
                        else
                        {
                            Notification.StatusbarSuccess(Translation.NewTemplateSavedWithTheName + " " + name);
                        }
                        // After a successful save the combo box is reloaded from the controller so
                        // it shows the new or renamed entry, then an entry is selected by the
                        // entered name.
                        var selectionComboBox = eventForm.ComboBoxes[ComboBoxes.Template];
                        selectionComboBox.Clear();
                        selectionComboBox.SetValidValues(bpSelectionController.GetBusinessPartnerSelectionsAsValidValues());
                        selectionComboBox.SelectByValue(name);
                    }
                    else
                    {
                        if (doUpdate)
                        {
                            Notification.StatusbarWarning(Translation.TheFollowingTemplateCouldNotBeUpdated + " " + name);
                        }
                        else
                        {
                            Notification.StatusbarWarning(Translation.TemplateCouldNotBeSaved);
                        }
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.ATemplateMustHaveANameInOrderToBeSaved);
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil. Null becomes an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Builds the partner SQL from the current pane. Advanced puts the fixed OCRD SELECT before
        /// the SQL box text. Simple builds a WHERE clause from the filters and ticked properties
        /// and sorts by CardName.
        /// </summary>
        private static string GetTemplateSql(B1Form eventForm)
        {
            string sql;
            if (eventForm.PaneLevel == Panelevel.Advanced)
            {
                sql = "SELECT OCRD.CardCode, OCRD.CardName, OCRD.CardType FROM OCRD " + eventForm.EditTexts[EditTexts.SqlBox].Value;
            }
            else
            {
                // Every selected filter adds its own "AND ... " clause ending in a space, so the
                // clauses can be chained in any combination. Empty values add nothing.
                var where = string.Empty;
                var groupCode = eventForm.ComboBoxes[ComboBoxes.BusinessPartnerGroup].SelectedValue;
                var country = eventForm.ComboBoxes[ComboBoxes.Country].SelectedValue;
                var cardType = eventForm.ComboBoxes[ComboBoxes.BusinessPartnerType].SelectedValue;
                var project = eventForm.EditTexts[EditTexts.Project].ValueAsString;
                var slpCode = eventForm.ComboBoxes[ComboBoxes.SalesEmployee].SelectedValue;

                if (groupCode != string.Empty)
                {
                    where += "AND T0.GroupCode = '" + EscapeSqlValue(groupCode) + "' ";
                }
                if (country != string.Empty)
                {
                    where += "AND T0.Country = '" + EscapeSqlValue(country) + "' ";
                }
                if (cardType != string.Empty)
                {
                    where += "AND T0.CardType = '" + EscapeSqlValue(cardType) + "' ";
                }
                if (project != string.Empty)
                {
                    where += "AND T0.ProjectCod = '" + EscapeSqlValue(project) + "' ";
                }
                if (slpCode != string.Empty)
                {
                    where += "AND T0.SlpCode = '" + EscapeSqlValue(slpCode) + "' ";
                }

                // "T0.CardCode=T0.CardCode" is always true, so every filter clause can start with
                // AND. With no filters at all the statement still ends in a valid WHERE.
                sql = "SELECT T0.CardCode, T0.CardName, T0.CardType FROM OCRD T0 WHERE T0.CardCode=T0.CardCode " + where;

                if (!eventForm.CheckBoxes[CheckBoxes.IgnoreProperties].Checked)
                {
                    var subQuery = string.Empty;

                    var propertyString = GetPropertyString(eventForm).ToUpperInvariant();
                    // Property conditions are only added when Ignore properties is unchecked and
                    // at least one row holds "Y"; otherwise no property filter applies.
                    if (propertyString.Contains("Y")) // Any of the properties are checked
                    {
                        subQuery += "AND ";
                        var i = 1;
                        var andOrString = eventForm.OptionBtns[OptionButtons.And].Selected ? " AND " : " OR ";
                        var first = true;

                        // Character position gives the QryGroup number, counting from 1. For
                        // "NYNY" with Or this appends "AND (T0.QryGroup2 = 'Y' OR  T0.QryGroup4 =
                        // 'Y')"; the first match opens the bracket and later ones are joined with
                        // the chosen operator.
                        foreach (var c in propertyString)
                        {
                            if (c == 'Y')
                            {
                                if (first)
                                {
                                    subQuery += "(T0.QryGroup" + i + " = 'Y'";
                                    first = false;
                                }
                                else
                                {
                                    subQuery += andOrString + " T0.QryGroup" + i + " = 'Y'";
                                }
                            }
                            i++;
                        }
                        subQuery += ")";
                        sql += subQuery;

                    }
                }
                // The ordering is added only in the simple pane; in the advanced pane any ORDER BY
                // must be typed in the SQL box.
                sql += " ORDER BY T0.CardName";
            }
            return sql;
        }

        #endregion

        /// <summary>
        /// Points the help topic for this form at the daily-use page; the topic is set after the
        /// base call, so it is the value that stays on the event arguments.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "LetterMergeDailyUse";
        }
    }
}
