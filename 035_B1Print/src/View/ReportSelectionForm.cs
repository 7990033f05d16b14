/*
 * Runs a form for choosing which report configurations apply to a business partner code, business
 * partner group, language, property flag or UDF value, and for saving those choices through
 * ReportSelectionController. OpenForm loads or builds the layout, fills the combos, selects the
 * first selection type and can preselect the most likely selection for one business partner.
 * EventItem routes item events: a before-event on any selection combo first offers to save pending
 * grid edits, and later events switch the pane or reload the grid. Choosing a report in the grid
 * puts the form into update mode, and confirming reads the form's user data sources and data table
 * back into the controller. The selection type's integer value doubles as the form's pane level,
 * so changing the type changes which value inputs are on the active pane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    /// <summary>
    /// Form adapter for the report selection screen. Every helper is static and takes the B1Form it
    /// works on, so all state is held in that form's data sources, combos and data table rather
    /// than in fields.
    /// </summary>
    public class ReportSelectionForm: ModuleFormAdapter
    {
        /// <summary>
        /// Same string as DefinedFormType and as the literal tested in EventItem; these must stay
        /// equal or events for this form are ignored.
        /// </summary>
        public const string FormType = "BOY_85_REP_SEL";

        public ReportSelectionForm(AddonData addonData)
          : base(addonData)
        {
            DefinedFormType = "BOY_85_REP_SEL";
        }

        /// <summary>
        /// Central dispatcher for item events on this form. The branches are exclusive and checked
        /// in order, so a before-event combo selection never reaches the grid-loading branches
        /// below it.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Events from other forms fall through after the base handling.
            if (!(pVal.FormTypeEx == "BOY_85_REP_SEL"))
                return;
            // Confirming in update mode saves the grid through UpdateSelection; a false result (no
            // BP code for a BP-code selection) cancels the default action, so the form stays in
            // update mode with its edits.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
            {
                pVal.BubbleEvent = UpdateSelection(eventForm);
            }
            else
            {
                // Before any selection value changes, pending grid edits are offered for saving,
                // because the grid is about to be cleared or reloaded for the new value.
                if (pVal.IsComboSelect("BOY_9", EventState.Before) || pVal.IsComboSelect("BOY_10", EventState.Before) || (pVal.IsComboSelect("BOY_11", EventState.Before) || pVal.IsComboSelect("BOY_12", EventState.Before)) || pVal.IsComboSelect("BOY_32", EventState.Before))
                {
                    PromptForUpdate(eventForm);
                }
                else
                {
                    // From here on the combo checks carry no Before state, so they handle the
                    // selection once it has been made.
                    if (pVal.IsComboSelect("BOY_9"))
                    {
                        // Order matters: the pane follows the new type first, then the old value
                        // inputs and grid are emptied, then the UDF combo is refilled for
                        // UDF-based types.
                        ChangePanelevel(eventForm);
                        ClearSelection(eventForm);
                        UpdateUdfComboBox(eventForm);
                    }
                    else if (pVal.IsComboSelect("BOY_11"))
                    {
                        // Value 0 is the empty entry that OpenForm puts in front of the languages,
                        // so it means no language and clears the grid instead of querying.
                        int dataSourceValueAsInteger = eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsInteger();
                        if (dataSourceValueAsInteger != 0)
                        {
                            // Language selections always show every category; only business
                            // partner based selections ask the controller for a narrower filter.
                            FillReportDefinitionGrid(eventForm, dataSourceValueAsInteger, CategoryDisplayFilter.ShowAll);
                        }
                        else
                        {
                            ClearGrid(eventForm);
                            return;
                        }
                    }
                    else if (pVal.IsComboSelect("BOY_10"))
                    {
                        // As with language, 0 is the blank entry added in OpenForm and means no
                        // group.
                        int dataSourceValueAsInteger = eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsInteger();
                        if (dataSourceValueAsInteger != 0)
                        {
                            FillReportDefinitionGrid(eventForm, dataSourceValueAsInteger, ReportSelectionController.GetCategoryDisplayFilterFromBusinessPartnerGroup(dataSourceValueAsInteger));
                        }
                        else
                        {
                            ClearGrid(eventForm);
                            return;
                        }
                    }
                    else if (pVal.IsComboSelect("BOY_12"))
                    {
                        // The property combo holds "Y" or "N" (see OpenForm), passed on as a
                        // string selection value.
                        FillReportDefinitionGrid(eventForm, eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsString(), CategoryDisplayFilter.ShowAll);
                    }
                    else if (pVal.IsComboSelect("BOY_32"))
                    {
                        // The UDF combo's valid values come from UpdateUdfComboBox, so its value
                        // is whatever key the controller supplied for the current UDF.
                        FillReportDefinitionGrid(eventForm, eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsString(), CategoryDisplayFilter.ShowAll);
                    }
                    else if (pVal.IsChooseFromList("BOY_7", "BOY_21"))
                    {
                        // The prompt runs here and not on a before-event, since the code only
                        // becomes known from the choose-from-list result.
                        PromptForUpdate(eventForm);
                        string cardCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                        // The chosen code is written into the BP code data source so
                        // UpdateSelection later sees the same value the grid was loaded for.
                        eventForm.UserDatasources["BOY_23"].ValueAsString = cardCode;
                        FillReportDefinitionGrid(eventForm, cardCode, ReportSelectionController.GetCategoryDisplayFilterFromBusinessPartnerCode(cardCode));
                    }
                    else if (pVal.IsItemPressed("BOY_29"))
                    {
                        // The selection order form is only opened outside update mode, so unsaved
                        // grid edits cannot be left behind while selection types are reorganised.
                        if (eventForm.Mode != BoFormMode.fm_UPDATE_MODE)
                        {
                            ReportSelectionOrderForm.OpenForm(eventForm.UniqueID);
                        }
                        else
                        {
                            Notification.StatusbarError(B1Print.IXVONIX.Translation.YouAreNotAllowedToManageSelectionTypeWhileInUpdateMode);
                            return;
                        }
                    }
                    else if (pVal.IsChooseFromList("BOY_14", DataTable.ReportSelection.Columns.Report, "BOY_22"))
                    {
                        // Grid rows can differ from data table rows, so the visible row is mapped
                        // to its data table index before any value is written.
                        B1Grid grid = eventForm.Grids[pVal.ItemUID];
                        int dataTableRowIndex = grid.GetDataTableRowIndex(pVal.Row);
                        B1DataTable dataTable = eventForm.DataTables["BOY_15"];
                        // The chosen configuration's DocNum becomes the row's report code, and its
                        // description, active and default flags are copied in so the row shows
                        // them without reloading.
                        dataTable.SetValue(pVal.ColUID, dataTableRowIndex, pVal.SelectedObjects.GetValueAsInteger("DocNum", 0));
                        dataTable.SetValue(DataTable.ReportSelection.Columns.Description, dataTableRowIndex, pVal.SelectedObjects.GetValueAsString("U_BOY_DESC", 0));
                        dataTable.SetValue(DataTable.ReportSelection.Columns.Active, dataTableRowIndex, pVal.SelectedObjects.GetValueAsString("U_BOY_ACTIVE", 0));
                        dataTable.SetValue(DataTable.ReportSelection.Columns.Default, dataTableRowIndex, pVal.SelectedObjects.GetValueAsString("U_BOY_DEFAULT", 0));
                        // Only OK mode is switched; the combos and edit text are built with
                        // AffectsFormMode off, so this grid edit is what puts the form into update
                        // mode and enables saving.
                        if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                            eventForm.SwitchToUpdate();
                        grid.AutoResizeColumns();
                    }
                    else if (pVal.IsColumnLinkedButtonPressed(Grid.ReportSelection, DataTable.ReportSelection.Columns.Report))
                    {
                        // Pressing the report column's link arrow opens that configuration's own
                        // form instead of the default linked object.
                        int dataTableRowIndex = eventForm.Grids[pVal.ItemUID].GetDataTableRowIndex(pVal.Row);
                        int docNum = eventForm.DataTables[DataTable.ReportSelection.Uid].GetValueAsInteger(DataTable.ReportSelection.Columns.Report, dataTableRowIndex);
                        // An empty report cell reads as 0, in which case nothing is opened.
                        if (docNum != 0)
                        {
                            ReportConfigurationForm.OpenForm(docNum);
                        }
                        // Always cancelled, so only the form opened above appears, and nothing
                        // appears for an empty cell.
                        pVal.BubbleEvent = false;
                    }
                    else
                    {
                        // Everything else is ignored except a successful focus gain on a real row
                        // of the report column; row -1 is skipped because it has no data table row
                        // to read a form type from.
                        if (pVal.EventType != BoEventTypes.et_GOT_FOCUS || !(pVal.ItemUID == Grid.ReportSelection) || (!(pVal.ColUID == DataTable.ReportSelection.Columns.Report) || !pVal.ActionSuccess) || pVal.Row == -1)
                            return;
                        // Restricting the choose-from-list on focus means the list offered for the
                        // report cell only holds configurations of that row's form type.
                        SetDynamicChooseFromList(eventForm, pVal);
                    }
                }
            }
        }

        /// <summary>
        /// Offers to save pending grid edits before the grid is replaced. Outside update mode there
        /// is nothing to save. The form returns to OK mode whether or not the user agreed, and the
        /// result of UpdateSelection is not checked here.
        /// </summary>
        private static void PromptForUpdate(B1Form eventForm)
        {
            if (eventForm.Mode != BoFormMode.fm_UPDATE_MODE)
                return;
            if (Notification.Prompt(LRF.Translation.UpdateDataBeforeProceeding))
                UpdateSelection(eventForm);
            eventForm.SwitchToOK();
        }

        /// <summary>
        /// Refills the UDF value combo for the ten UDF selection types; any other type leaves the
        /// combo untouched.
        /// </summary>
        private static void UpdateUdfComboBox(B1Form eventForm)
        {
            switch ((SelectionType)eventForm.UserDatasources[Userdatasource.SelectionType].ValueAsInteger)
            {
                case SelectionType.UdfUid01:
                case SelectionType.UdfUid02:
                case SelectionType.UdfUid03:
                case SelectionType.UdfUid04:
                case SelectionType.UdfUid05:
                case SelectionType.UdfUid06:
                case SelectionType.UdfUid07:
                case SelectionType.UdfUid08:
                case SelectionType.UdfUid09:
                case SelectionType.UdfUid10:
                    // The selection type is mapped to a UDF identifier; when the controller
                    // returns null or empty, the combo stays cleared and offers no values.
                    string udtUidFromSelectionType = ReportSelectionController.GetUdfUidFromSelectionType((SelectionType)eventForm.UserDatasources[Userdatasource.SelectionType].ValueAsInteger);
                    B1ComboBox comboBox = eventForm.ComboBoxes[Combobox.UdfValue];
                    // Clearing before SetValidValues keeps values of a previously selected UDF
                    // from mixing with the new ones.
                    comboBox.Clear();
                    if (string.IsNullOrEmpty(udtUidFromSelectionType))
                        break;
                    comboBox.SetValidValues(ReportSelectionController.GetUdfAsValidValues(udtUidFromSelectionType));
                    break;
            }
        }

        /// <summary>
        /// Collects the current selection from the user data sources and the grid and hands it to
        /// the controller. Returns false without saving only when the type is a BP code selection
        /// and no code is set; every other combination is saved and returns true.
        /// </summary>
        private static bool UpdateSelection(B1Form eventForm)
        {
            SelectionType selectionType = (SelectionType)eventForm.UserDatasources[Userdatasource.SelectionType].ValueAsInteger;
            string udfValue = eventForm.UserDatasources[Userdatasource.UdfValue].ValueAsString;
            int language = eventForm.UserDatasources[Userdatasource.Language].ValueAsInteger;
            int businessPartnerGroup = eventForm.UserDatasources[Userdatasource.BusinessPartnerGroup].ValueAsInteger;
            string businessPartnerCode = eventForm.UserDatasources[Userdatasource.BusinessPartnerCode].ValueAsString;
            string propertyValue = eventForm.UserDatasources[Userdatasource.PropertyChecked].ValueAsString;
            if (string.IsNullOrEmpty(businessPartnerCode) && selectionType == SelectionType.BusinessPartnerCode)
            {
                Notification.StatusbarError(B1Print.IXVONIX.Translation.CouldNotUpdateBpSelectionSinceNoBpCodeWasEntered);
                return false;
            }
            // Keyed by form type, so at most one report code per form type is sent. The first
            // non-empty report code per form type wins; for rows (A, 12), (A, 15), (B, empty) the
            // result is {A: 12}.
            Dictionary<string, string> strFormTypeReportCodesDictionary = new Dictionary<string, string>();
            B1DataTable dataTable = eventForm.DataTables[DataTable.ReportSelection.Uid];
            for (int row = 0; row < dataTable.Rows.Count; ++row)
            {
                string reportCode = dataTable.GetValueAsString(DataTable.ReportSelection.Columns.Report, row);
                string formType = dataTable.GetValueAsString(DataTable.ReportSelection.Columns.FormType, row);
                // Rows without a report code are left out, and a later row whose form type is
                // already present is ignored.
                if (!string.IsNullOrEmpty(reportCode) && !strFormTypeReportCodesDictionary.ContainsKey(formType))
                    strFormTypeReportCodesDictionary.Add(formType, reportCode);
            }
            ReportSelectionController.UpdateSelection(selectionType, udfValue, language, businessPartnerCode, businessPartnerGroup, propertyValue, strFormTypeReportCodesDictionary);
            return true;
        }

        /// <summary>
        /// Sets the report configuration list's condition on U_BOY_TYPE to the code the controller
        /// derives from the focused row's form type column. The grid row is mapped to its data
        /// table index first, as in the other grid handlers.
        /// </summary>
        private static void SetDynamicChooseFromList(B1Form eventForm, B1ItemEvent pVal)
        {
            eventForm.ChooseFromLists[ChooseFromList.ReportConfiguration].SetConditions(new B1Conditions("U_BOY_TYPE", ReportSelectionController.GetCodeFromFromType(eventForm.DataTables[DataTable.ReportSelection.Uid].GetValueAsString(DataTable.ReportSelection.Columns.FormType, eventForm.Grids[Grid.ReportSelection].GetDataTableRowIndex(pVal.Row)))));
        }

        /// <summary>
        /// Resets the grid and the value data sources when the selection type changes. The UDF
        /// value data source is not touched here; UpdateUdfComboBox, called right after in
        /// EventItem, clears the combo's valid values instead.
        /// </summary>
        private static void ClearSelection(B1Form eventForm)
        {
            ClearGrid(eventForm);
            eventForm.UserDatasources[Userdatasource.BusinessPartnerCode].ValueAsString = string.Empty;
            eventForm.UserDatasources[Userdatasource.Language].ValueAsInteger = 0;
            eventForm.UserDatasources[Userdatasource.BusinessPartnerGroup].ValueAsInteger = 0;
            eventForm.UserDatasources[Userdatasource.PropertyChecked].ValueAsString = string.Empty;
        }

        private static void ClearGrid(B1Form eventForm)
        {
            // Removing the data table rows empties the grid bound to it.
            eventForm.DataTables[DataTable.ReportSelection.Uid].Rows.Clear();
        }

        /// <summary>
        /// Loads the grid for the current selection type and a value whose type depends on it: an
        /// int for language or group, a string for a BP code, property flag or UDF value. The
        /// controller builds the SQL, so the selection type must already be set in its data source.
        /// </summary>
        private static void FillReportDefinitionGrid(B1Form eventForm, object selectionValue, CategoryDisplayFilter categoryDisplayFilter)
        {
            string definitionsSqlFromSelectionTypeAndValue = ReportSelectionController.GetReportSelectionDefinitionsSqlFromSelectionTypeAndValue((SelectionType) eventForm.UserDatasources[Userdatasource.SelectionType].ValueAsInteger, selectionValue, categoryDisplayFilter);
            // Freezing while the query runs and the columns are reformatted keeps the form from
            // redrawing between the two steps.
            using (eventForm.Freeze())
            {
                eventForm.DataTables[DataTable.ReportSelection.Uid].ExecuteQuery(definitionsSqlFromSelectionTypeAndValue);
                // Formatting runs after every query because the columns are looked up by name on
                // the refreshed data table.
                FormatReportDefinitionGrid(eventForm);
            }
        }

        /// <summary>
        /// Sets captions, combo display, editability and link behaviour for the grid columns. It is
        /// called once from OpenForm on the empty table and again after every query, so each step
        /// must be repeatable without piling up duplicate values.
        /// </summary>
        private static void FormatReportDefinitionGrid(B1Form eventForm)
        {
            Dictionary<string, ReportConfigurationCategory> configurationCategories = CategoryAndTypeController.GetConfigurationCategories();
            Dictionary<string, ReportConfigurationType> configurationTypes = CategoryAndTypeController.GetConfigurationTypes(configurationCategories);
            B1Grid grid = eventForm.Grids[Grid.ReportSelection];
            B1GridColumnComboBox categoryColumn = grid.ComboBoxColumns[DataTable.ReportSelection.Columns.Category];
            categoryColumn.TitleObject.Caption = SboTranslation.Category;
            categoryColumn.DisplayType = BoComboDisplayType.cdt_Description;
            categoryColumn.Editable = false;

            // Category values are only set while the column has none, so repeated formatting does
            // not add them again.
            if (categoryColumn.ValidValues.Count == 0)
            {
                categoryColumn.SetValidValues(configurationCategories.ToDictionary(
                      category => category.Key,
                      category => category.Value.Name));
            }

            B1GridColumnComboBox formTypeColumn = grid.ComboBoxColumns[DataTable.ReportSelection.Columns.FormType];
            formTypeColumn.TitleObject.Caption = SboTranslation.Type;
            formTypeColumn.DisplayType = BoComboDisplayType.cdt_Description;
            formTypeColumn.Editable = false;
            // Filled only when the column has no valid values yet; otherwise this dictionary stays
            // empty and the SetValidValues call below receives nothing to add.
            Dictionary<string, string> validValues = new Dictionary<string, string>();
            if (formTypeColumn.ValidValues.Count == 0)
            {
                List<string> allreadyAdded = new List<string>();
                // Where is evaluated lazily while the loop runs, so each FormType added to
                // allreadyAdded filters out later types with the same FormType; that keeps
                // validValues.Add from throwing on a duplicate key. For types with FormTypes X, Y,
                // X only the first X is kept.
                foreach (KeyValuePair<string, ReportConfigurationType> type in configurationTypes.Where(type => !allreadyAdded.Contains(type.Value.FormType)))
                {
                    // For form type "60090" the description gets the translated "Payments" text
                    // appended unless it already contains it, so a description of D becomes "D +
                    // Payments".
                    if (type.Value.FormType == "60090")
                    {
                        string description = type.Value.Description;
                        if (!type.Value.Description.Contains(LRF.Translation.Payments))
                        {
                            description = description + " + " + LRF.Translation.Payments;
                        }
                        validValues.Add(type.Value.FormType, description);
                    }
                    else
                    {
                        validValues.Add(type.Value.FormType, type.Value.Description);
                    }
                    allreadyAdded.Add(type.Value.FormType);
                }
            }
            formTypeColumn.SetValidValues(validValues);
            B1GridColumnCheckBox activeColumn = grid.CheckBoxColumns[DataTable.ReportSelection.Columns.Active];
            activeColumn.Editable = false;
            activeColumn.TitleObject.Caption = SboTranslation.Active;
            B1GridColumnCheckBox defaultColumn = grid.CheckBoxColumns[DataTable.ReportSelection.Columns.Default];
            defaultColumn.Editable = false;
            defaultColumn.TitleObject.Caption = SboTranslation.Default;
            B1GridColumnEditText reportColumn = grid.EditTextColumns[DataTable.ReportSelection.Columns.Report];
            reportColumn.TitleObject.Caption = B1Print.IXVONIX.Translation.ReportConfiguration;
            // The report column is the only editable one: it links to an object and opens the
            // report configuration list, returning its DocNum into the cell.
            reportColumn.LinkedObjectType = "1";
            reportColumn.SetChooseFromList(ChooseFromList.ReportConfiguration, "DocNum");
            B1GridColumnEditText descriptionColumn = grid.EditTextColumns[DataTable.ReportSelection.Columns.Description];
            descriptionColumn.TitleObject.Caption = SboTranslation.Description;
            descriptionColumn.Editable = false;
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Shows the inputs for the chosen selection type by using its integer value as pane level;
        /// the Panelevel struct is derived from the same enum, which makes this mapping valid.
        /// Value 0 means nothing chosen, and the current pane is kept.
        /// </summary>
        private static void ChangePanelevel(B1Form eventForm)
        {
            int selectionType = eventForm.ComboBoxes[Combobox.SelectionType].GetDataSourceValueAsInteger();
            if (selectionType == 0)
                return;
            eventForm.PaneLevel = selectionType;
        }

        /// <summary>
        /// Opens the form, optionally preselecting the selection most likely used by the given
        /// business partner. A null or empty code only selects the first selection type. The early
        /// return still sits inside the using block, so the freeze is released either way.
        /// </summary>
        public static void OpenForm(string businessPartnerCode = null)
        {
            B1Form b1Form = DesignForm();
            using (b1Form.Freeze())
            {
                b1Form.AddEnviromentInformationToTitle();
                // The grid is formatted before any query so the empty columns already show
                // captions and combo values.
                FormatReportDefinitionGrid(b1Form);
                FillSelectionTypeCombobox(b1Form);
                B1ComboBox languageComboBox = b1Form.ComboBoxes["BOY_11"];
                Dictionary<string, string> languages = Common.Languages;
                // A "0" entry with an empty description is put in front of the languages, which
                // EventItem treats as no language and answers by clearing the grid; the BP groups
                // below get the same entry.
                SBO.Businesslogic.ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref languages);
                languageComboBox.SetValidValues(languages);
                B1ComboBox bpGroupComboBox = b1Form.ComboBoxes["BOY_10"];
                Dictionary<string, string> bpGroups = Common.BpGroups;
                SBO.Businesslogic.ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref bpGroups);
                bpGroupComboBox.SetValidValues(bpGroups);
                B1ComboBox propertyComboBox = b1Form.ComboBoxes["BOY_12"];
                Dictionary<string, string> propertyValues = new Dictionary<string, string>();
                // The property combo only offers "Y" and "N", the values UpdateSelection reads
                // back from the property data source.
                propertyValues.Add("Y", LRF.Translation.Checked);
                propertyValues.Add("N", LRF.Translation.NotChecked);
                propertyComboBox.SetValidValues(propertyValues);
                SelectFirstselectionType(b1Form);
                if (string.IsNullOrEmpty(businessPartnerCode))
                    return;
                MakeDefaultOpeningSelection(b1Form, businessPartnerCode);
            }
        }

        /// <summary>
        /// Selects the first entry of the selection type combo when a selection order exists; with
        /// none defined, the user is told to create one and the combo is left unselected.
        /// </summary>
        public static void SelectFirstselectionType(B1Form f)
        {
            if (ReportSelectionController.GetSelectionOrder().Count > 0)
                f.ComboBoxes[Combobox.SelectionType].SelectByIndex(0);
            else
                Notification.MessageBox(B1Print.IXVONIX.Translation.NoSelectionOrderPresentPleaseCreate);
        }

        /// <summary>
        /// Sets the selection type and its value for a business partner from what the controller
        /// reports as that partner's most likely selection. The default enum value means none was
        /// found and leaves the form unchanged. Each case fills only the input that belongs to its
        /// pane and skips empty or zero values.
        /// </summary>
        private static void MakeDefaultOpeningSelection(B1Form eventForm, string bpCode)
        {
            string udfValue;
            string choosenChecked;
            int languageCode;
            int groupCode;
            SelectionType bpSelectionType = ReportSelectionController.GetMostLikelyUsedSelectionFromBusinessPartner(bpCode, out languageCode, out groupCode, out udfValue, out choosenChecked);

            if (bpSelectionType == default(SelectionType))
                return;

            // Both the selection type data source and the pane level are set directly, since the
            // combo's own pane handling in EventItem is not involved here.
            eventForm.ComboBoxes["BOY_9"].SetDatasourceValue(Convert.ToInt32(bpSelectionType));
            eventForm.PaneLevel = Convert.ToInt32(bpSelectionType);

            switch (bpSelectionType)
            {
                case SelectionType.BusinessPartnerCode:
                    // Only the code text is filled in.
                    eventForm.EditTexts["BOY_7"].ValueAsString = bpCode;
                    return;
                case SelectionType.Language:
                    if (languageCode == 0)
                        return;
                    eventForm.ComboBoxes["BOY_11"].SelectByValue(languageCode);
                    return;
                case SelectionType.BusinessPartnerGroup:
                    if (groupCode == 0)
                        return;
                    eventForm.ComboBoxes["BOY_10"].SelectByValue(groupCode);
                    return;
                case SelectionType.UdfUid01:
                case SelectionType.UdfUid02:
                case SelectionType.UdfUid03:
                case SelectionType.UdfUid04:
                case SelectionType.UdfUid05:
                case SelectionType.UdfUid06:
                case SelectionType.UdfUid07:
                case SelectionType.UdfUid08:
                case SelectionType.UdfUid09:
                case SelectionType.UdfUid10:
                    if (string.IsNullOrEmpty(udfValue))
                        return;
                    // The UDF combo is filled for the current type before selecting, so udfValue
                    // is among its valid values.
                    UpdateUdfComboBox(eventForm);
                    eventForm.ComboBoxes["BOY_32"].SelectByValue(udfValue);
                    return;
                case SelectionType.Property01:
                case SelectionType.Property02:
                case SelectionType.Property03:
                case SelectionType.Property04:
                case SelectionType.Property05:
                case SelectionType.Property06:
                case SelectionType.Property07:
                case SelectionType.Property08:
                case SelectionType.Property09:
                case SelectionType.Property10:
                case SelectionType.Property11:
                case SelectionType.Property12:
                case SelectionType.Property13:
                case SelectionType.Property14:
                case SelectionType.Property15:
                case SelectionType.Property16:
                case SelectionType.Property17:
                case SelectionType.Property18:
                case SelectionType.Property19:
                case SelectionType.Property20:
                case SelectionType.Property21:
                case SelectionType.Property22:
                case SelectionType.Property23:
                case SelectionType.Property24:
                case SelectionType.Property25:
                case SelectionType.Property26:
                case SelectionType.Property27:
                case SelectionType.Property28:
                case SelectionType.Property29:
                case SelectionType.Property30:
                case SelectionType.Property31:
                case SelectionType.Property32:
                case SelectionType.Property33:
                case SelectionType.Property34:
                case SelectionType.Property35:
                case SelectionType.Property36:
                case SelectionType.Property37:
                case SelectionType.Property38:
                case SelectionType.Property39:
                case SelectionType.Property40:
                case SelectionType.Property41:
                case SelectionType.Property42:
                case SelectionType.Property43:
                case SelectionType.Property44:
                case SelectionType.Property45:
                case SelectionType.Property46:
                case SelectionType.Property47:
                case SelectionType.Property48:
                case SelectionType.Property49:
                case SelectionType.Property50:
                case SelectionType.Property51:
                case SelectionType.Property52:
                case SelectionType.Property53:
                case SelectionType.Property54:
                case SelectionType.Property55:
                case SelectionType.Property56:
                case SelectionType.Property57:
                case SelectionType.Property58:
                case SelectionType.Property59:
                case SelectionType.Property60:
                case SelectionType.Property61:
                case SelectionType.Property62:
                case SelectionType.Property63:
                case SelectionType.Property64:
                    // All 64 property types fall through to the check below and select the stored
                    // "Y" or "N"; every other type has already returned.
                    break;
                default:
                    return;
            }
            if (string.IsNullOrEmpty(choosenChecked))
                return;
            eventForm.ComboBoxes["BOY_12"].SelectByValue(choosenChecked);
        }

        /// <summary>
        /// Returns the form from GetFromXml when that yields one. Otherwise the whole layout is
        /// built in code and saved with SaveToXML at the end, so changes to items or data sources
        /// in this branch only reach a form built this way.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form b1Form = B1Form.GetFromXml("BOY_85_REP_SEL");

            if (b1Form == null)
            {
                b1Form = new B1Form(B1Print.IXVONIX.Translation.ReportSelection, "BOY_85_REP_SEL", width: 680, height: 560, autoButtons: true);
                // Lengths set the stored size: 15 characters for a BP code, 30 for a UDF value, 1
                // for the "Y"/"N" property flag.
                b1Form.UserDatasources.Add(Userdatasource.BusinessPartnerCode, BoDataType.dt_SHORT_TEXT, 15);
                b1Form.UserDatasources.Add(Userdatasource.BusinessPartnerGroup, BoDataType.dt_SHORT_NUMBER, 11);
                b1Form.UserDatasources.Add(Userdatasource.Language, BoDataType.dt_SHORT_NUMBER, 11);
                b1Form.UserDatasources.Add(Userdatasource.PropertyChecked, BoDataType.dt_SHORT_TEXT, 1);
                b1Form.UserDatasources.Add(Userdatasource.SelectionType, BoDataType.dt_SHORT_NUMBER, 11);
                b1Form.UserDatasources.Add(Userdatasource.UdfValue, BoDataType.dt_SHORT_TEXT, 30);
                b1Form.ChooseFromLists.Add(ChooseFromList.BusinessPartnerCode, "2");
                b1Form.ChooseFromLists.Add(ChooseFromList.ReportConfiguration, "BOY_85_REPORTCONFIG");
                // The columns declared here carry the names the grid code looks up; the SQL
                // returned by the controller must produce the same column names for
                // FormatReportDefinitionGrid and UpdateSelection to find them.
                B1DataTable dataTable = b1Form.DataTables.Add(DataTable.ReportSelection.Uid);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.Category,BoFieldsType.ft_AlphaNumeric,50);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.Report, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.Description, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.Default, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.ReportSelection.Columns.Active, BoFieldsType.ft_AlphaNumeric, 1);
                B1StaticText b1StaticText = b1Form.StaticTexts.Add(B1Print.View.ReportSelectionForm.StaticText.SelectionType, B1Print.IXVONIX.Translation.SelectionType, 130);
                B1ComboBox b1ComboBox1 = b1Form.ComboBoxes.Add("BOY_9", true, Userdatasource.SelectionType, 210);
                // AffectsFormMode is off on every selection input, so changing the selection never
                // puts the form into update mode; only report edits in the grid do.
                b1ComboBox1.AffectsFormMode = false;
                B1Grid grid = b1Form.Grids.Add(B1Print.View.ReportSelectionForm.Grid.ReportSelection, dataTable, 650, 450, BoMatrixSelect.ms_None);
                B1Button b1Button = b1Form.Buttons.Add(B1Print.View.ReportSelectionForm.Button.AddAndManageSelectionType, B1Print.IXVONIX.Translation.AddAndManageSelectionType, 280, 28);
                B1StaticText b1StaticText2 = b1Form.StaticTexts.AddToPane((int)B1Print.View.ReportSelectionForm.Panelevel.BusinessPartnerCode, B1Print.View.ReportSelectionForm.StaticText.BusinessPartnerCode, SboTranslation.BusinessPartnerCode, 130);
                B1EditText b1EditText = b1Form.EditTexts.AddToPane((int)B1Print.View.ReportSelectionForm.Panelevel.BusinessPartnerCode, B1Print.View.ReportSelectionForm.EditText.BusinessPartnerCode, SboTranslation.BusinessPartnerCode, B1Print.View.ReportSelectionForm.Userdatasource.BusinessPartnerCode, 210);
                b1EditText.SetChooseFromList(ChooseFromList.BusinessPartnerCode, "CardCode");
                b1EditText.AffectsFormMode = false;
                B1LinkedButton b1LinkedButton = b1Form.LinkedButtons.AddToPane((int)B1Print.View.ReportSelectionForm.Panelevel.BusinessPartnerCode, B1Print.View.ReportSelectionForm.LinkedButton.BusinessPartnerCode, EditText.BusinessPartnerCode, BoLinkedObject.lf_BusinessPartner);
                B1StaticText b1StaticText3 = b1Form.StaticTexts.AddToPane((int)B1Print.View.ReportSelectionForm.Panelevel.BusinessPartnerGroup, B1Print.View.ReportSelectionForm.StaticText.BusinessPartnerGroup, SboTranslation.BusinessPartnerGroup, 130);
                B1ComboBox b1ComboBox2 = b1Form.ComboBoxes.AddToPane((int)B1Print.View.ReportSelectionForm.Panelevel.BusinessPartnerGroup, B1Print.View.ReportSelectionForm.Combobox.BusinessPartnerGroup, true, B1Print.View.ReportSelectionForm.Userdatasource.BusinessPartnerGroup, 210);
                b1ComboBox2.AffectsFormMode = false;
                B1StaticText b1StaticText4 = b1Form.StaticTexts.AddToPane((int)B1Print.View.ReportSelectionForm.Panelevel.Language, B1Print.View.ReportSelectionForm.StaticText.Language, SboTranslation.Language, 130);
                B1ComboBox b1ComboBox3 = b1Form.ComboBoxes.AddToPane((int)B1Print.View.ReportSelectionForm.Panelevel.Language, B1Print.View.ReportSelectionForm.Combobox.Language, true, B1Print.View.ReportSelectionForm.Userdatasource.Language, 210);
                b1ComboBox3.AffectsFormMode = false;
                B1StaticText b1StaticText5 = b1Form.StaticTexts.Add(B1Print.View.ReportSelectionForm.StaticText.UdfValue, B1Print.IXVONIX.Translation.UdfValue, 130);
                // The UDF label and combo are placed on the whole pane range UdfValue01 to
                // UdfValue10, so one pair of items serves all ten UDF selection types; the
                // property items below do the same for Property01 to Property64.
                b1StaticText5.Panelevel((int)B1Print.View.ReportSelectionForm.Panelevel.UdfValue01, (int)B1Print.View.ReportSelectionForm.Panelevel.UdfValue10);
                B1ComboBox b1ComboBox4 = b1Form.ComboBoxes.Add(B1Print.View.ReportSelectionForm.Combobox.UdfValue, true, B1Print.View.ReportSelectionForm.Userdatasource.UdfValue, 210);
                b1ComboBox4.Panelevel((int)B1Print.View.ReportSelectionForm.Panelevel.UdfValue01, (int)B1Print.View.ReportSelectionForm.Panelevel.UdfValue10);
                b1ComboBox4.AffectsFormMode = false;
                B1StaticText b1StaticText6 = b1Form.StaticTexts.Add(B1Print.View.ReportSelectionForm.StaticText.PropertyChecked, B1Print.IXVONIX.Translation.Checked, 130);
                b1StaticText6.Panelevel((int)B1Print.View.ReportSelectionForm.Panelevel.Property01, (int)B1Print.View.ReportSelectionForm.Panelevel.Property64);
                B1ComboBox b1ComboBox5 = b1Form.ComboBoxes.Add(B1Print.View.ReportSelectionForm.Combobox.PropertyChecked, true, B1Print.View.ReportSelectionForm.Userdatasource.PropertyChecked);
                b1ComboBox5.Panelevel((int)B1Print.View.ReportSelectionForm.Panelevel.Property01, (int)B1Print.View.ReportSelectionForm.Panelevel.Property64);
                b1ComboBox5.AffectsFormMode = false;
                b1ComboBox5.Width = 210;
                // All pane-specific labels are placed below the selection type label at the same
                // spot; they overlap on screen but sit on different panes.
                b1StaticText.Move(5, 5);
                b1ComboBox1.PlaceRightTo(b1StaticText);
                b1Button.PlaceRightTo(b1ComboBox1);
                b1StaticText2.PlaceBelow(b1StaticText);
                b1EditText.PlaceRightTo(b1StaticText2);
                b1EditText.LinkToLinkButton(b1LinkedButton);
                b1StaticText3.PlaceBelow(b1StaticText);
                b1ComboBox2.PlaceRightTo(b1StaticText3);
                b1StaticText5.PlaceBelow(b1StaticText);
                b1ComboBox4.PlaceRightTo(b1StaticText5);
                b1StaticText4.PlaceBelow(b1StaticText);
                b1ComboBox3.PlaceRightTo(b1StaticText4);
                b1StaticText6.PlaceBelow(b1StaticText);
                b1ComboBox5.PlaceRightTo(b1StaticText6);
                // The grid is placed under the BP code label, which shares its row with the other
                // pane labels, so it sits below whichever value input is shown.
                grid.PlaceBelow(b1StaticText2);
                b1Form.SetTabOrder(new B1Item[] { b1EditText, b1ComboBox2, b1ComboBox3, b1ComboBox5 });
                b1Form.AddSupportForHebrewLanguage();
                b1Form.SaveToXML();
            }
            return b1Form;
        }

        /// <summary>
        /// Fills the selection type combo with the active types from the controller. Clearing first
        /// lets the method run again on an open form without duplicating entries.
        /// </summary>
        public static void FillSelectionTypeCombobox(B1Form eventForm)
        {
            B1ComboBox comboBox = eventForm.ComboBoxes[Combobox.SelectionType];
            comboBox.ExpandType = BoExpandType.et_ValueDescription;
            comboBox.Clear();
            comboBox.SetValidValues(ReportSelectionController.GetActiveSelectionTypesAsValidValues());
        }

        /// <summary>
        /// The topic is set after the base handling so this form's help topic is the one used.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "MakingBPSelections";
        }

        /// <summary>
        /// Pane numbers equal the integer values of SelectionType, which is what allows a selection
        /// type to be assigned directly to PaneLevel. Only the first and last property and UDF
        /// values are kept, to define the pane ranges those items span.
        /// </summary>
        private struct Panelevel
        {
            public static readonly int BusinessPartnerCode = Convert.ToInt32(SelectionType.BusinessPartnerCode);
            public static readonly int BusinessPartnerGroup = Convert.ToInt32(SelectionType.BusinessPartnerGroup);
            public static readonly int Language = Convert.ToInt32(SelectionType.Language);
            public static readonly int Property01 = Convert.ToInt32(SelectionType.Property01);
            public static readonly int Property64 = Convert.ToInt32(SelectionType.Property64);
            public static readonly int UdfValue01 = Convert.ToInt32(SelectionType.UdfUid01);
            public static readonly int UdfValue10 = Convert.ToInt32(SelectionType.UdfUid10);
        }

        private struct Button
        {
            public const string AddAndManageSelectionType = "BOY_29";
        }

        private struct ChooseFromList
        {
            public const string BusinessPartnerCode = "BOY_21";
            public const string ReportConfiguration = "BOY_22";
        }

        private struct Combobox
        {
            public const string SelectionType = "BOY_9";
            public const string BusinessPartnerGroup = "BOY_10";
            public const string Language = "BOY_11";
            public const string PropertyChecked = "BOY_12";
            public const string UdfValue = "BOY_32";
        }

        /// <summary>
        /// UIDs for the form's one data table and its column names. UpdateSelection and the grid
        /// handlers read the report code and form type through these names.
        /// </summary>
        private struct DataTable
        {
            public struct ReportSelection
            {
                public const string Uid = "BOY_15";

                public struct Columns
                {
                    public const string Category = "U_BOY_CAT";
                    public const string FormType = "U_BOY_FORMTYPE";
                    public const string Report = "REPORT_CODE";
                    public const string Description = "REPORT_DESCRIPTION";
                    public const string Default = "REPORT_DEFAULT";
                    public const string Active = "REPORT_ACTIVE";
                }
            }
        }

        private struct EditText
        {
            public const string BusinessPartnerCode = "BOY_7";
        }

        private struct Grid
        {
            public const string ReportSelection = "BOY_14";
        }

        private struct LinkedButton
        {
            public const string BusinessPartnerCode = "BOY_13";
        }

        private struct StaticText
        {
            public const string BusinessPartnerCode = "BOY_1";
            public const string SelectionType = "BOY_3";
            public const string BusinessPartnerGroup = "BOY_4";
            public const string Language = "BOY_5";
            public const string PropertyChecked = "BOY_6";
            public const string UdfValue = "BOY_31";
        }

        /// <summary>
        /// User data source UIDs that hold the current selection between events; UpdateSelection
        /// reads all six when saving.
        /// </summary>
        private struct Userdatasource
        {
            public const string BusinessPartnerCode = "BOY_23";
            public const string SelectionType = "BOY_25";
            public const string BusinessPartnerGroup = "BOY_26";
            public const string Language = "BOY_27";
            public const string PropertyChecked = "BOY_28";
            public const string UdfValue = "BOY_30";
        }
    }
}
