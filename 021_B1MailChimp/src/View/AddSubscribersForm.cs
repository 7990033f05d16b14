/*
 * An SAP Business One form for choosing SAP contact persons and subscribing them to a MailChimp
 * list, with optional interest (group) selections. The constructor builds or reloads the layout
 * and fills the combo boxes. PopulateGrid then loads contacts into the main grid, and the Filter
 * button reruns it with the current simple or advanced filter. Picking a list fills the
 * interest-group combo, and picking a group shows either a checkbox grid or a single-choice combo.
 * Before the group changes, the on-screen choices are copied into a hidden save table that holds
 * the picks for every group of every list. Pressing OK in update mode reads that table and the
 * checked grid rows, and sends the members to MailChimp either as one batch or one call per
 * member.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using B1MailChimp.Control;
using B1MailChimp.LRF;
using B1MailChimp.Model;
using Elderix.MailChimpAPI.Model;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.Logging;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using ValidValues = SBO.UI.Collections.ValidValues;

namespace B1MailChimp.View
{
    /// <summary>
    /// The attribute registers the form type and the event kinds routed to EventItem: item presses,
    /// combo selections, clicks and matrix link presses.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ItemPressed, B1EventTypes.ComboSelect, B1EventTypes.Click, B1EventTypes.MatrixLinkPressed)]
    public class AddSubscribersForm : ModuleFormAdapterEx
    {
        #region Ids
        /// <summary>
        /// Checked against pVal.FormTypeEx in EventItem, so only events from this form type are
        /// handled there.
        /// </summary>
        public const string FormType = "BOY_18_ADDSUB";

        /// <summary>
        /// Pane numbers for the two interest-choice layouts. Items added with plain Add stay
        /// visible on every pane, and UpdateFormOnListSelect sets pane 0 to hide both layouts until
        /// a group is chosen.
        /// </summary>
        private struct Panelevels
        {
            public const int GroupGrid = 3;
            public const int GroupSelect = 4;
        }

        /// <summary>
        /// Item ids of the combo boxes. List and GroupList are bound to the user data sources of
        /// the same meaning, which hold the selected ids.
        /// </summary>
        private struct ComboBox
        {
            public const string List = "BOY_06";
            public const string GroupList = "BOY_11";
            public const string BpType = "BOY_05";
            public const string BpGroup = "BOY_21";
            public const string GroupSelection = "BOY_15";
        }

        /// <summary>
        /// Item ids of the buttons handled in EventItem. The OK button is matched there by its
        /// literal id "1" rather than through this struct.
        /// </summary>
        private struct Button
        {
            public const string Filter = "BOY_25";
            public const string SelectAll = "BOY_B01";
            public const string SelectNone = "BOY_B02";
        }

        /// <summary>
        /// The dummy edit text is moved off screen in DesignForm and only receives focus. The
        /// advanced item is the SQL where-condition text area.
        /// </summary>
        private struct EditText
        {
            public const string DummyItemToFocus = "BOY_24";
            public const string AdvancedWhereCondition = "BOY_26";
        }

        /// <summary>
        /// Ids of form-level user data sources. Several combo boxes and the checkbox read their
        /// values through these, not through the items themselves.
        /// </summary>
        private struct UserDataSource
        {
            public const string List = "BOY_07";
            public const string GroupList = "BOY_09";
            public const string GroupSelection = "BOY_10";
            public const string FilterDifficulty = "BOY_23";
            public const string AdvancedWhereCondition = "BOY_26";
            public const string ShowExistingEmails = "BOY_27";
        }

        /// <summary>
        /// Add is the main contact grid. GroupSelection is the interest checkbox grid shown on the
        /// GroupGrid pane.
        /// </summary>
        private struct Grid
        {
            public const string Add = "BOY_02";
            public const string GroupSelection = "BOY_17";
        }

        /// <summary>
        /// Schema of the main contact data table. PopulateGrid clears it and adds these columns
        /// again on each run.
        /// </summary>
        private struct DataTable
        {
            public const string Uid = "BOY_01";

            public struct Column
            {
                /// <summary>
                /// Stored as a one-character alphanumeric value but shown as a checkbox column.
                /// SelectAllNone writes booleans to it and AddSubscribers reads it with
                /// GetValueAsBoolean.
                /// </summary>
                public const string Include = "BOY_01a";
                public const string Company = "BOY_01b";
                public const string Name = "BOY_01c";
                public const string Email = "BOY_01d";
                public const string CardCode = "BOY_01e";
                public const string ContactCode = "BOY_01f";
            }
        }

        /// <summary>
        /// Ids of the label items. SelectSubGroup is placed on the GroupSelect pane and linked to
        /// the sub-group combo.
        /// </summary>
        private struct StaticText
        {
            public const string Filter = "BOY_04";
            public const string BpType = "BOY_19";
            public const string BpGroup = "BOY_20";
            public const string List = "BOY_08";
            public const string GroupList = "BOY_12";
            public const string SelectSubGroup = "BOY_16";
            public const string NotSeeingYouList = "BOY_18";
            public const string WhereCondition = "BOY_27";
        }

        /// <summary>
        /// The two filter modes. Simple enables the BP type and BP group combos, and Advanced
        /// enables the SQL where text area instead.
        /// </summary>
        private struct RadioButton
        {
            public const string Simple = "BOY_22";
            public const string Advanced = "BOY_23";
        }

        /// <summary>
        /// Holds one row per interest of the group currently shown in the checkbox grid. It is
        /// rebuilt by ShowSelectGroup and read back by HandleSelectGroupChange.
        /// </summary>
        private struct GridDataTable
        {
            public const string Uid = "BOY_13";

            public struct Columns
            {
                public const string Name = "BOY_13a";
                /// <summary>
                /// Holds "Y" or "N". HandleSelectGroupChange treats only "Y" as checked.
                /// </summary>
                public const string Checked = "BOY_13b";
                public const string InterestGroupId = "BOY_13c";
                public const string InterestId = "BOY_13d";
            }
        }

        /// <summary>
        /// Hidden table holding the interests picked so far, one row per (interest group, list,
        /// interest). It keeps its rows while the user switches between groups. GetSelectedGroups
        /// queries it, and CreateInterest turns it into the interests sent to MailChimp.
        /// </summary>
        private struct SaveDataTable
        {
            public const string Uid = "BOY_14";
            public struct Columns
            {
                public const string InterestGroupId = "BOY_14a";
                public const string Entry = "BOY_14b";
                public const string ListId = "BOY_14c";
                public const string InterestId = "BOY_14d";
            }
        }

        /// <summary>
        /// Bound to the ShowExistingEmails user data source, which PopulateGrid reads.
        /// </summary>
        private struct CheckBox
        {
            public const string ShowExistingEmails = "BOY_CB1";
        }
        #endregion

        /// <summary>
        /// BP type filter codes. PopulateGrid compares Lead, Customer and Supplier against
        /// SapContact.CardType, and FilterAll matches no case there, so it applies no type filter.
        /// </summary>
        private const string FilterAll = "A";
        /// <summary>
        /// A sentinel key placed in front of the real BP groups. While it is selected, PopulateGrid
        /// skips the group-code filter.
        /// </summary>
        private const string BpGroupFilterAll = "-1";
        private const string FilterLead = "L";
        private const string FilterCustomer = "C";
        private const string FilterSupplier = "S";

        /// <summary>
        /// Creates and shows the form at a fixed 810x600. The layout must exist before the combos
        /// are filled, so DesignForm runs first. The remaining setup runs inside a single Freeze so
        /// the screen updates once.
        /// </summary>
        public AddSubscribersForm(Configuration configuration) : base(Translation.AddSubscribers, BoFormBorderStyle.fbs_Fixed, 810, 600)
        {
            DesignForm();

                using (Freeze())
                {
                    // Description-only display shows the translated captions instead of the letter
                    // codes.
                    ComboBoxBpType.ExpandType = BoExpandType.et_DescriptionOnly;
                    ComboBoxBpType.SelectByValue(FilterAll);

                    Dictionary<string, string> bpGroups = ValidValuesHelper.Common.BpGroups;
                    // BpGroups is passed by ref so the "All" entry can be inserted as the first
                    // item of the dictionary used for the combo.
                    ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(BpGroupFilterAll, Translation.All), ref bpGroups);
                    ComboBoxBpGroup.ExpandType = BoExpandType.et_DescriptionOnly;
                    ComboBoxBpGroup.SetValidValues(bpGroups);
                    ComboBoxBpGroup.SelectByValue(BpGroupFilterAll);

                    // Only list ids and names are loaded here. The group combo stays disabled
                    // until a list is chosen.
                    var lists = ListController.Instance.GetListIdsAndNames();
                    ComboBoxList.ExpandType = BoExpandType.et_DescriptionOnly;
                    ComboBoxList.SetValidValues(lists);
                    
                    FormatGroupGrid();

                    // Simple mode is selected before the first PopulateGrid, so the initial load
                    // applies the "All" type and group defaults.
                    OptionBtnSimple.Selected = true;
                    PopulateGrid();
                }
            
        }

        private B1ComboBox ComboBoxList { get { return ComboBoxes[ComboBox.List]; } }
        private B1StaticText StaticTextGroupList { get { return StaticTexts[StaticText.GroupList]; } }

        /// <summary>
        /// Dispatches this form's item events. The else-if chain means at most one action runs per
        /// event, and the first matching condition wins.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            // The base handler runs first, and only then is the form type checked.
            base.EventItem(pVal);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsColumnLinkedButtonPressed(Grid.Add, DataTable.Column.Company))
                {
                    ActivateCompanyLinkedButton(pVal);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.Add, DataTable.Column.Name))
                {
                    ActivatePropertiesLinkedButton(pVal);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    AddSubscribers(pVal);
                }
                else if (pVal.IsComboSelect(ComboBox.GroupList))
                {
                    ShowSelectGroup();
                }
                else if (pVal.IsComboSelect(ComboBox.List))
                {
                    UpdateFormOnListSelect();
                }
                else if (pVal.IsComboSelect(ComboBox.GroupList, EventState.Before))
                {
                    HandleSelectGroupChange();
                }
                else if (pVal.IsItemPressed(RadioButton.Simple))
                {
                    DisableAdvanced();
                }
                else if (pVal.IsItemPressed(RadioButton.Advanced))
                {
                    DisableSimple();
                }
                else if (pVal.IsItemPressed(Button.Filter))
                {
                    PopulateGrid();                    
                }
                else if (pVal.IsItemPressed(Button.SelectAll))
                {
                    SelectAllNone(true);                    
                }
                else if (pVal.IsItemPressed(Button.SelectNone))
                {
                    SelectAllNone(false);                    
                }
            }
        }

        /// <summary>
        /// Sets the Include flag of every contact row to the given value. The status bar reports
        /// progress every 100 rows; for example, with 250 rows it shows 1, 101 and 201 of 250.
        /// </summary>
        private void SelectAllNone(bool select)
        {
            var dataTable = DataTableDataTable;
            int numberOfRows = dataTable.Rows.Count;
            using (Freeze())
            {
                for (int i = 0; i < numberOfRows; i++)
                {
                    dataTable.SetValue(DataTable.Column.Include, i, select);
                    if (i%100 == 0)
                    {
                        Notification.StatusbarWarning(Translation.ProcessingXofY, i + 1,numberOfRows);                    
                    }
                }
                Notification.StatusbarClear();
                // Switching to update mode is what lets the OK handler in EventItem act
                // afterwards, since that handler requires fm_UPDATE_MODE.
                SwitchToUpdate();
            }
        }

        /// <summary>
        /// Enters advanced filter mode. Focus moves to the off-screen dummy item first, so no item
        /// that is about to be disabled keeps the focus.
        /// </summary>
        private void DisableSimple()
        {
            EditTextDummyItemToFocus.Focus();
            ComboBoxBpGroup.Enabled = false;
            ComboBoxBpType.Enabled = false;
            EditTextAdvancedWhereConditions.Enabled = true;
        }

        private B1EditText EditTextAdvancedWhereConditions { get { return EditTexts[EditText.AdvancedWhereCondition]; } }

        private B1ComboBox ComboBoxBpType { get { return ComboBoxes[ComboBox.BpType]; } }

        private B1ComboBox ComboBoxBpGroup { get { return ComboBoxes[ComboBox.BpGroup]; } }

        private B1EditText EditTextDummyItemToFocus { get { return EditTexts[EditText.DummyItemToFocus]; } }

        /// <summary>
        /// The reverse of DisableSimple: it re-enables the BP combos and disables the where text
        /// area, moving focus to the dummy item first for the same reason.
        /// </summary>
        private void DisableAdvanced()
        {
            EditTextDummyItemToFocus.Focus();
            ComboBoxBpGroup.Enabled = true;
            ComboBoxBpType.Enabled = true;
            EditTextAdvancedWhereConditions.Enabled = false;
        }

        /// <summary>
        /// On a new list, any interest pane is hidden and the group combo is refilled with that
        /// list's groups. Picks stored in the save table for other lists are kept, because every
        /// lookup there also matches on list id.
        /// </summary>
        private void UpdateFormOnListSelect()
        {
            using (Freeze())
            {
                PaneLevel = 0;
                B1ComboBox comboBoxGroup = ComboBoxGroupList;
                comboBoxGroup.Enabled = true;
                string listId = UserDatasourceList.ValueAsString;
                PopulateGroupComboBox(listId);
            }
        }

        private B1UserDatasource UserDatasourceList { get { return UserDatasources[UserDataSource.List]; } }

        private B1ComboBox ComboBoxGroupList { get { return ComboBoxes[ComboBox.GroupList]; } }

        /// <summary>
        /// Copies the current on-screen interest choice of the selected group into the save table.
        /// Nothing happens if no list is selected or the group lookup returns null.
        /// </summary>
        private void HandleSelectGroupChange()
        {
            string listId = UserDatasourceList.ValueAsString;
            if (!string.IsNullOrEmpty(listId))
            {
                var interestGroup = GroupController.Instance.GetInterestGroup(listId, UserDatasourceGroupList.ValueAsString);
                if (interestGroup != null)
                {
                    var currentSelectedGroups = GetSelectedGroups(interestGroup, listId);
                    B1DataTable dataTable;
                    // Checkbox and hidden-input groups allow several interests. Each grid row is
                    // compared with the save table: a stored interest that is now unchecked is
                    // removed, and a checked interest that is not stored is added. An interest
                    // that is already stored and still checked is left alone, so repeated calls
                    // add no duplicates.
                    if (interestGroup.FormField == GroupFormField.CheckBoxes || interestGroup.FormField == GroupFormField.HiddenInput)
                    {
                        dataTable = DataTableGridDataTable;
                        for (int i = 0; i < dataTable.Rows.Count; i++)                        
                        {
                            string entryId = dataTable.GetValueAsString(GridDataTable.Columns.InterestId, i);
                            string entryName = dataTable.GetValueAsString(GridDataTable.Columns.Name, i);
                            bool isChecked = dataTable.GetValueAsString(GridDataTable.Columns.Checked, i) == "Y";
                            if (currentSelectedGroups.Contains(entryId) && !isChecked)
                            {
                                RemoveGroupFromDataTable(interestGroup, entryId, listId);
                            }
                            else if (!currentSelectedGroups.Contains(entryId) && isChecked)
                            {
                                AddGroupToDataTable(interestGroup, entryName, listId, entryId);
                            }
                        }
                        // The multi-choice case ends here, so the single-choice handling below
                        // never runs for these groups.
                        return;
                    }

                    // when radio or dropdown...just add this one, if it is an interest of this group
                    string interestId = UserDatasourceGroupSelection.ValueAsString;
                    // The sub-group combo may still hold an interest id from another group. It is
                    // stored only if it belongs to this group's interests; otherwise the call
                    // returns and the save table keeps its old rows.
                    if (string.IsNullOrEmpty(interestId)
                        || !GroupController.Instance.GetMailChimpInterests(listId, interestGroup.Id).Interests.Any(interest => interest.Id == interestId))
                    {
                        return;
                    }
                    // For a single-choice group, the first stored row for this group and list is
                    // removed before the new interest is added. Because this path always replaces,
                    // at most one row per group remains.
                    RemoveGroupFromDataTable(interestGroup, listId);
                    AddGroupToDataTable(interestGroup, string.Empty, listId, interestId);
                }
            }
        }

        private B1UserDatasource UserDatasourceGroupSelection { get { return UserDatasources[UserDataSource.GroupSelection]; } }

        private B1DataTable DataTableGridDataTable { get { return DataTables[GridDataTable.Uid]; } }

        private B1UserDatasource UserDatasourceGroupList { get { return UserDatasources[UserDataSource.GroupList]; } }

        /// <summary>
        /// Appends one save-table row. The new row is the last one, so its index is Count - 1; with
        /// 3 existing rows the values go into row 3.
        /// </summary>
        private void AddGroupToDataTable(MailChimpInterestGroup interestGroup, string name, string list, string interestId)
        {
            B1DataTable saveDataTable = DataTableSaveDataTable;
            saveDataTable.Rows.Add();
            int rowIndex = saveDataTable.Rows.Count - 1;
            saveDataTable.SetValue(SaveDataTable.Columns.InterestGroupId, rowIndex, interestGroup.Id);
            saveDataTable.SetValue(SaveDataTable.Columns.Entry, rowIndex, name);
            saveDataTable.SetValue(SaveDataTable.Columns.ListId, rowIndex, list);
            saveDataTable.SetValue(SaveDataTable.Columns.InterestId, rowIndex, interestId);
        }

        private B1DataTable DataTableSaveDataTable { get { return DataTables[SaveDataTable.Uid]; } }

        /// <summary>
        /// Removes only the first row matching the group and list, which is enough for
        /// single-choice groups since they keep at most one row.
        /// </summary>
        private void RemoveGroupFromDataTable(MailChimpInterestGroup interestGroup, string list)
        {
            B1DataTable saveDataTable = DataTableSaveDataTable;
            for (int i = 0; i < saveDataTable.Rows.Count; i++)
            {
                if (interestGroup.Id == (saveDataTable.GetValueAsString(SaveDataTable.Columns.InterestGroupId, i)) 
                      && (saveDataTable.GetValueAsString(SaveDataTable.Columns.ListId,i) == list))
                {
                    // The break stops the loop right after the removal, so no indexes shift during
                    // iteration.
                    saveDataTable.Rows.Remove(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the first row matching the group, interest and list. It is used when a checkbox
        /// interest is unchecked.
        /// </summary>
        private void RemoveGroupFromDataTable(MailChimpInterestGroup interestGroup, string interestId, string list)
        {
            B1DataTable saveDataTable = DataTableSaveDataTable;
            for (int i = 0; i < saveDataTable.Rows.Count; i++)
            {
                if (interestGroup.Id == (saveDataTable.GetValueAsString(SaveDataTable.Columns.InterestGroupId, i))
                      && ((saveDataTable.GetValueAsString(SaveDataTable.Columns.InterestId, i) == interestId) 
                      && (saveDataTable.GetValueAsString(SaveDataTable.Columns.ListId, i) == list)))
                {
                    saveDataTable.Rows.Remove(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the choices of the selected interest group, pre-filled from the save table.
        /// Multi-choice groups get the checkbox grid, and others get the single-choice combo.
        /// </summary>
        private void ShowSelectGroup()
        {
            using (Freeze())
            {
                string listId = UserDatasourceList.ValueAsString;
                var interestGroup = GroupController.Instance.GetInterestGroup(UserDatasourceList.ValueAsString, UserDatasourceGroupList.ValueAsString);
                var currentSelectedGroups = GetSelectedGroups(interestGroup, listId);
                // The grid is cleared and refilled with one row per MailChimp interest, so rows
                // from a previously shown group do not remain.
                if (interestGroup.FormField == GroupFormField.CheckBoxes || interestGroup.FormField == GroupFormField.HiddenInput)
                {
                    PaneLevel = Panelevels.GroupGrid;
                    var dataTable = DataTableGridDataTable;
                    dataTable.Rows.Clear();
                    var interests = GroupController.Instance.GetMailChimpInterests(UserDatasourceList.ValueAsString, UserDatasourceGroupList.ValueAsString).Interests;
                    dataTable.Rows.Add(interests.Count);
                    for (int i = 0; i < interests.Count; i++)
                    {
                        dataTable.SetValue(GridDataTable.Columns.InterestGroupId, i, interestGroup.Id);
                        dataTable.SetValue(GridDataTable.Columns.Name, i, interests[i].Name);
                        dataTable.SetValue(GridDataTable.Columns.InterestId, i, interests[i].Id);
                        // A row is checked when the save table already holds that interest for
                        // this group and list.
                        dataTable.SetValue(GridDataTable.Columns.Checked, i, currentSelectedGroups.Contains(interests[i].Id) ? "Y" : "N");
                    }
                }
                else
                {
                    // Single-choice groups use the sub-group combo. Its values are cleared first
                    // and then replaced, and the stored pick, if any, is written to the bound data
                    // source.
                    PaneLevel = Panelevels.GroupSelect;
                    B1ComboBox comboBoxGroupSelection = ComboBoxGroupSelection;
                    comboBoxGroupSelection.ValidValues.Clear();
                    string select;
                    var validValuesGroupSelect = GetValidValuesGroupSelect(UserDatasourceList.ValueAsString, UserDatasourceGroupList.ValueAsString, currentSelectedGroups, out select);
                    comboBoxGroupSelection.SetValidValues(validValuesGroupSelect);
                    if (!string.IsNullOrEmpty(select))
                    {
                        comboBoxGroupSelection.SetDatasourceValue(select);
                    }
                }
            }
        }

        private B1ComboBox ComboBoxGroupSelection { get { return ComboBoxes[ComboBox.GroupSelection]; } }

        /// <summary>
        /// Builds the interest id-to-name values for the sub-group combo. In select it returns the
        /// stored interest id, or an empty string if none of the interests is stored.
        /// </summary>
        private static Dictionary<string, string> GetValidValuesGroupSelect(string listId, string groupId, List<string> selectedGroups, out string select)
        {
            var mailChimpInterestsResult = GroupController.Instance.GetMailChimpInterests(listId, groupId);
            select = string.Empty;
            Dictionary<string, string> items = new Dictionary<string, string>();
            foreach (MailChimpInterest interest in mailChimpInterestsResult.Interests)
            {
                // If several interests were stored, the one listed last by MailChimp wins.
                if (selectedGroups.Contains(interest.Id))
                {
                    select = interest.Id;
                }
                // Dictionary.Add throws on a repeated interest id, so the ids returned for one
                // group must be unique.
                items.Add(interest.Id, interest.Name);
            }
            return items;
        }

        /// <summary>
        /// Returns the interest ids stored in the save table for this group on this list, in row
        /// order. The list is empty when nothing has been picked.
        /// </summary>
        private List<string> GetSelectedGroups(MailChimpInterestGroup interestGroup, string list)
        {
            B1DataTable saveDataTable = DataTableSaveDataTable;
            List<string> groups = new List<string>();
            for (int i = 0; i < saveDataTable.Rows.Count; i++)
            {
                if (interestGroup.Id == (saveDataTable.GetValueAsString(SaveDataTable.Columns.InterestGroupId, i)) && list == saveDataTable.GetValueAsString(SaveDataTable.Columns.ListId, i))
                {
                    string interestId = saveDataTable.GetValueAsString(SaveDataTable.Columns.InterestId, i);
                    groups.Add(interestId);
                }
            }
            return groups;
        }

        /// <summary>
        /// Fills the group combo with the interest-group titles of the list, keyed by group id.
        /// ToDictionary throws if two groups share an id.
        /// </summary>
        private void PopulateGroupComboBox(string listId)
        {
            var mailChimpInterestGroups = GroupController.Instance.GetMailChimpInterestGroups(listId);
            B1ComboBox comboBoxGroup = ComboBoxGroupList;
            comboBoxGroup.Clear();
            comboBoxGroup.SetValidValues(mailChimpInterestGroups.Categories.ToDictionary(interestGroup => interestGroup.Id.ToString(), interestGroup => interestGroup.Title));
            comboBoxGroup.Enabled = true;
        }

        /// <summary>
        /// Handles OK: it builds one subscribe-or-update request per included contact and sends
        /// them to MailChimp. Setting BubbleEvent to false at any step cancels the default OK
        /// action, which leaves the form open.
        /// </summary>
        private void AddSubscribers(B1ItemEvent pVal)
        {
            string listId = UserDatasourceList.ValueAsString;
            // With no list selected, OK is refused before anything is built or sent.
            if (listId == string.Empty)
            {
                Notification.StatusbarError(Translation.PleaseSelectAListBeforeAdding);
                pVal.BubbleEvent = false;
                return;
            }
            HandleSelectGroupChange(); // Need to call this one last time to update groups for final selected item

            Notification.StatusbarWarning(Translation.UpdatingContactInformationPleaseWait);

            // The module-wide counter is increased before the try block, so it also counts runs
            // that later fail.
            Module.AddSubscribersCount++;
            try
            {
                using (Freeze())
                {
                    var watch = new Stopwatch();
                        watch.Start();
                    B1DataTable dataTable = DataTableDataTable;
                    List<MemberSubscribeAndUpdate> listOfMembers = new List<MemberSubscribeAndUpdate>();

                    // Progress is shown every 50 rows using the 0-based index; for example, with
                    // 120 rows it reads 0, 50 and 100 of 120.
                    var rows = dataTable.Rows.Count;
                        for (int i = 0; i < rows; i++)
                        {
                            // Only rows whose Include checkbox is set become members. The Email
                            // column supplies the address.
                            if (dataTable.GetValueAsBoolean(DataTable.Column.Include, i))
                            {
                                string name = dataTable.GetValueAsString(DataTable.Column.Email, i);
                                int contactCode = dataTable.GetValueAsInteger(DataTable.Column.ContactCode, i);
                                // Merge fields come from the contact's code. The interest map is
                                // built again for each member from the save table, so every member
                                // on the list gets the same interests.
                                Dictionary<string, object> mergeVars = CreateMergVars(listId, contactCode);
                                Dictionary<string, object> interest = CreateInterest(listId);
                                listOfMembers.Add(new MemberSubscribeAndUpdate(listId, name, mergeVars, interest, "Html", false, true, true));
                            }
                            if (i%50 == 0)
                            {
                                Notification.StatusbarWarning(string.Format(Translation.ProcessingXofY, i, rows));
                            }
                        }

                        // BubbleEvent is still true here unless something above cleared it, so
                        // this branch is the normal path.
                        if (pVal.BubbleEvent)
                        {
                            // Concatenates every address that fails IsValidEmail, each followed by
                            // "; ", into one string for the prompt.
                            string invalidEmails = listOfMembers.Where(member=>!IsValidEmail(member.Email)).Aggregate(string.Empty,(current,member)=> current + member.Email +"; ");
                            // If any address is invalid, the user can still continue; declining
                            // the prompt cancels OK and nothing is sent.
                            if (!string.IsNullOrEmpty(invalidEmails) && !Notification.Prompt(string.Format(Translation.OneOrMoreEmailsAreNotValid,invalidEmails)))
                            {
                                pVal.BubbleEvent = false;
                            }

                            if (pVal.BubbleEvent)
                            {
                                // Batch mode hands all members to BatchSubscribeController in one
                                // call. Otherwise each member is sent on its own below.
                                if (ConfigurationController.Instance.GetConfiguration().BatchMode)
                                {
                                    BatchSubscribeController batchSubscribeController = new BatchSubscribeController();
                                    batchSubscribeController.AddSubscribers(listOfMembers, listId);
                                    Notification.MessageBox(Translation.SendTheBatchToMailChimp);

                                    // TimeSpan.Minutes is only the minutes part of the elapsed
                                    // time; for example, 150 seconds logs 2.
                                    TimeSpan ts = TimeSpan.FromMilliseconds(watch.ElapsedMilliseconds);
                                    Log.WriteDefaultLogEntry("Add subscribers " + ts.Minutes +" minutes using batch");

                                    // If the user keeps the window open, the member cache is
                                    // refreshed before the grid is reloaded, so newly added
                                    // addresses can be filtered out.
                                    if (Notification.Prompt(Translation.CloseThisWindowNow))
                                    {
                                        Close();    
                                    }
                                    else
                                    {
                                        MemberController.Instance.RefreshCache();
                                        PopulateGrid();
                                    }
                                }
                                else
                                {
                                    // A failure for one member is recorded and the loop continues
                                    // with the rest. All collected errors are shown together in
                                    // one form afterwards.
                                    var validationResult = new ValidationResult();
                                    foreach (MemberSubscribeAndUpdate listOfMember in listOfMembers)
                                    {
                                        try
                                        {
                                            MemberController.Instance.AddOrUpdateMember(listOfMember);
                                        }
                                        catch (Exception exception)
                                        {
                                            validationResult.Add(new ValidationResultEntry(exception.Message, ValidationResultEntryType.Error));
                                        }
                                    }
                                    if (validationResult.HasEntries)
                                    {
                                        ValidationResultHelper.DisplaySimpleForm(validationResult, Translation.WarningsDuringAddSubscribers, Translation.WeGotTheFollowingErrorsBackFromMailchimp, string.Empty);
                                    }
                                    // The cache is refreshed and the grid reloaded even when some
                                    // members failed.
                                    MemberController.Instance.RefreshCache();
                                    PopulateGrid();
                                }
                            }
                        }
                        else
                        {
                            Notification.StatusbarError(Translation.YouDidNotSelectALisForOneOrMoreContactPerson);
                        }
                }
            }
            catch (Exception exception)
            {
                // Any escaping exception cancels OK. The form is put back into update mode so it
                // stays editable and the user can press OK again.
                pVal.BubbleEvent = false;
                if (Mode != BoFormMode.fm_UPDATE_MODE)
                {
                    SwitchToUpdate(); // Need to switch here because it will be locked because of the freeze        
                }
                // Messages are compared in upper-case invariant form, so the text match ignores
                // case. Known MailChimp errors are shown to the user, and any other exception is
                // rethrown from the catch.
                if (exception.Message.ToUpperInvariant().Contains("Invalid Email Address".ToUpperInvariant()))
                {
                    Notification.MessageBox(string.Format(Translation.InvalidEmailText,exception.Message));
                }
                else if (exception.Message.ToUpperInvariant().Contains("Invalid MailChimp List ID".ToUpperInvariant()))
                {
                    Log.WriteDefaultLogEntry("MailChimp subscribe error: " + exception);
                    Notification.MessageBox("MailChimp could not find the selected list... did you remove it?: " + exception.Message);
                }
                else
                {
                    throw;
                }               
            }
        }

        private B1DataTable DataTableDataTable { get { return DataTables[DataTable.Uid]; } }

        public static bool IsValidEmail(string strIn)
        {
            if (string.IsNullOrEmpty(strIn)) 
                return false;

            // Use IdnMapping class to convert Unicode domain names.
            try {
                // The match starts at the first "@" and runs to the end, so DomainMapper receives
                // everything after that "@" as the domain. IdnMapping.GetAscii throws
                // ArgumentException on an invalid name, which is caught and returns false.
                strIn = Regex.Replace(strIn, @"(@)(.+)$", DomainMapper, RegexOptions.None);
            }
            catch (Exception) {
                return false;
            }

            // Return true if strIn is in valid e-mail format. 
            try {
                // The local part is either a quoted string or characters that start and end with a
                // letter or digit and contain no consecutive dots. The domain is either a
                // bracketed dotted IPv4 literal or labels ending in a top-level part of 2 to 24
                // letters or digits. Matching ignores case.
                return Regex.IsMatch(strIn, @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,24}))$", RegexOptions.IgnoreCase);
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// The Regex.Replace evaluator keeps the "@" (group 1) and replaces the domain (group 2)
        /// with its ASCII form.
        /// </summary>
        private static string DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();

            string domainName = match.Groups[2].Value;
            domainName = idn.GetAscii(domainName);
            return match.Groups[1].Value + domainName;
        }

        /// <summary>
        /// Builds the interest map for a subscribe request, with each stored interest id set to
        /// true, across all interest groups of the list. If the group lookup returns null, the map
        /// is empty.
        /// </summary>
        private Dictionary<string, object> CreateInterest(string listId)
        {
            Dictionary<string, object> interests = new Dictionary<string, object>();
            var groups = GroupController.Instance.GetMailChimpInterestGroups(listId)?.Categories;
            if (groups != null)
            {
                foreach (MailChimpInterestGroup mailChimpInterestGroup in groups)
                {
                    var groupIds = GetSelectedGroups(mailChimpInterestGroup, listId);
                    foreach (var groupId in groupIds)
                    {
                        // Add throws on a repeated id, so an interest id must not be stored twice
                        // for this list.
                        interests.Add(groupId, true);
                    }
                }
            }
            return interests;
        }

        /// <summary>
        /// Copies the merge-tag values produced for this list and contact code into a new
        /// dictionary that is passed to the member request.
        /// </summary>
        private Dictionary<string, object> CreateMergVars(string listId, int contactCode)
        {
            var mergeVars = new Dictionary<string, object>();
            var result = MergeTagsMapperController.Instance.GetMergeTagsForEmail(listId, contactCode);
            foreach (KeyValuePair<string, object> keyValuePair in result)
            {
                mergeVars.Add(keyValuePair.Key, keyValuePair.Value);
            }
            return mergeVars;
        }
        
        /// <summary>
        /// Opens PropertiesForm for the contact behind the clicked Name link. Cancelling the event
        /// stops the default linked-object action.
        /// </summary>
        private void ActivatePropertiesLinkedButton(B1ItemEvent pVal)
        {
            var grid = GridAdd;
            // The grid columns are sortable (see FormatGrid), so the event row is translated with
            // GetDataTableRowIndex before values are read from the data table.
            int rowIndex = grid.GetDataTableRowIndex(pVal.Row);
            string email = grid.DataTable.GetValueAsString(DataTable.Column.Email, rowIndex);
            string name = grid.DataTable.GetValueAsString(DataTable.Column.Name, rowIndex);
            string cardCode = grid.DataTable.GetValueAsString(DataTable.Column.CardCode, rowIndex);

            PropertiesForm.OpenForm(email, name, cardCode);
            pVal.BubbleEvent = false;
        }

        private B1Grid GridAdd { get { return Grids[Grid.Add]; } }
                
        /// <summary>
        /// Opens the SAP form for the row's card code instead of the default link target. Setting
        /// BubbleEvent to false suppresses the default action.
        /// </summary>
        private void ActivateCompanyLinkedButton(B1ItemEvent pVal)
        {
            var grid = GridAdd;
            int rowIndex = grid.GetDataTableRowIndex(pVal.Row);
            var cardCode = grid.DataTable.GetValueAsString(DataTable.Column.CardCode, rowIndex);
            Connection.SboApplication.OpenForm("2", cardCode);
            pVal.BubbleEvent = false;
        }

        /// <summary>
        /// Entry point for showing the form. Without an API key only a status-bar error appears and
        /// no form is created.
        /// </summary>
        public static void OpenForm()
        {
            var configuration = ConfigurationController.Instance.GetConfiguration();
            if (string.IsNullOrEmpty(configuration.ApiKey))
            {
                Notification.StatusbarError(Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
            }
            else
            {
                new AddSubscribersForm(configuration);
            }
        }

        /// <summary>
        /// Rebuilds the contact grid. The contacts are filtered in stages: the SQL where text, then
        /// bounce, exclusion and empty-email checks, optionally membership already in MailChimp,
        /// and in simple mode BP type and group.
        /// </summary>
        private void PopulateGrid()
        {
            Notification.StatusbarWarning(Translation.PleaseWaitWhileCollectingDataFromMailchimp);
            using (Freeze())
            {
                var dataTable = DataTableDataTable;
                dataTable.Clear();
                // The where text is passed in both modes. Advanced mode only changes which
                // controls are enabled and whether the simple combos are applied below.
                IEnumerable<SapContact> sapContacts = ContactsController.Instance.GetSapContacts(false, EditTextAdvancedWhereConditions.ValueAsString);
                List<SapContact> list;
                // With the checkbox set, addresses already on a MailChimp list stay in the grid.
                // Only bounced, excluded or empty-email contacts are dropped.
                if (UserDatasourceShowExistingEmails.ValueAsBoolean)
                {
                    list = sapContacts.Where(sapContact =>!sapContact.Bounce && !string.IsNullOrEmpty(sapContact.Email) && !sapContact.Exluded).ToList();
                }
                else
                {
                    // Otherwise the member emails of every configured list are gathered, one
                    // MailChimp request per list. Any contact whose address appears there by
                    // exact, case-sensitive List.Contains match is dropped.
                    List<string> mailChimpEmails = new List<string>();
                    foreach (var keyValuePair in ListController.Instance.GetListIdsAndNames())
                    {
                        Notification.StatusbarWarning(Translation.CollectingDataForList, new object[] {keyValuePair.Value});
                        mailChimpEmails.AddRange(MemberController.Instance.GetListEmails(keyValuePair.Key));
                    }
                    Notification.StatusbarWarning(Translation.AllListDataIsCollected);
                    list = sapContacts.Where(sapContact => !mailChimpEmails.Contains(sapContact.Email) && !sapContact.Bounce && !string.IsNullOrEmpty(sapContact.Email) && !sapContact.Exluded).ToList();
                }

                // The BP type and group combos filter only in simple mode. FilterAll and the "-1"
                // group sentinel match no filter and keep all rows.
                if (OptionBtnSimple.Selected)
                {
                    string selectBpType = ComboBoxBpType.SelectedValue;
                    switch (selectBpType)
                    {
                        case FilterLead:
                            list = list.Where(sapContact => sapContact.CardType == "L").ToList();
                            break;
                        case FilterCustomer:
                            list = list.Where(sapContact => sapContact.CardType == "C").ToList();
                            break;
                        case FilterSupplier:
                            list = list.Where(sapContact => sapContact.CardType == "S").ToList();
                            break;
                    }

                    string selectedGroup = ComboBoxBpGroup.SelectedValue;
                    if (selectedGroup != BpGroupFilterAll)
                    {
                        list = list.Where(x => x.GroupCode == selectedGroup).ToList();
                    }
                }

                // The columns are added again after the Clear above, in the same order every time.
                // FormatGrid relies on their ids.
                dataTable.Columns.Add(DataTable.Column.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Column.Company, BoFieldsType.ft_AlphaNumeric, 250);
                dataTable.Columns.Add(DataTable.Column.Name, BoFieldsType.ft_AlphaNumeric, 250);
                dataTable.Columns.Add(DataTable.Column.Email, BoFieldsType.ft_AlphaNumeric, 250);
                dataTable.Columns.Add(DataTable.Column.CardCode, BoFieldsType.ft_AlphaNumeric, 250);
                dataTable.Columns.Add(DataTable.Column.ContactCode, BoFieldsType.ft_AlphaNumeric, 250);

                dataTable.Rows.Add(list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    // Every contact starts unchecked, so nothing is included until the user ticks
                    // rows or uses Select All.
                    dataTable.SetValue(DataTable.Column.Include, i, "N");
                    dataTable.SetValue(DataTable.Column.Company, i, list[i].CardName);
                    dataTable.SetValue(DataTable.Column.Name, i, list[i].Name);
                    dataTable.SetValue(DataTable.Column.Email, i, list[i].Email);
                    dataTable.SetValue(DataTable.Column.CardCode, i, list[i].CardCode);
                    dataTable.SetValue(DataTable.Column.ContactCode, i, list[i].CntctCode);                    
                }

                FormatGrid();
                
            }
            Notification.StatusbarWarning(Translation.Ready);
        }

        private B1OptionBtn OptionBtnSimple { get { return OptionBtns[RadioButton.Simple]; } }

        private B1UserDatasource UserDatasourceShowExistingEmails { get { return UserDatasources[UserDataSource.ShowExistingEmails]; } }

        /// <summary>
        /// Sets captions and makes the contact grid read-only except for the Include checkbox. The
        /// visible columns are sortable, which is why the link handlers map grid rows to data-table
        /// rows.
        /// </summary>
        private void FormatGrid()
        {
            using (Freeze())
            {
                var grid = GridAdd;
                grid.Enabled = true;
                grid.CheckBoxColumns[DataTable.Column.Include].TitleObject.Caption = SboTranslation.Include;

                var colFullname = grid.EditTextColumns[DataTable.Column.Company];
                colFullname.TitleObject.Caption = Translation.Company;
                // Company and Name get a linked-object arrow. EventItem intercepts both arrows and
                // opens its own targets.
                colFullname.LinkedObjectType = "143";
                colFullname.Editable = false;
                colFullname.TitleObject.Sortable = true;

                var colFirstname = grid.EditTextColumns[DataTable.Column.Name];
                colFirstname.TitleObject.Caption = SboTranslation.Name;
                colFirstname.LinkedObjectType = "143";
                colFirstname.Editable = false;
                colFirstname.TitleObject.Sortable = true;

                var colHomepage = grid.EditTextColumns[DataTable.Column.Email];
                colHomepage.TitleObject.Caption = SboTranslation.Email;
                colHomepage.Editable = false;
                colHomepage.TitleObject.Sortable = true;

                // CardCode and ContactCode are hidden but kept, because the link handlers and
                // AddSubscribers read them.
                grid.EditTextColumns[DataTable.Column.CardCode].Visible = false;
                grid.EditTextColumns[DataTable.Column.ContactCode].Visible = false;
                grid.AutoResizeColumns();
            }
        }

        /// <summary>
        /// Prepares the interest checkbox grid. The id columns are hidden, and Checked is the only
        /// editable column, so it is the value HandleSelectGroupChange reads back.
        /// </summary>
        private void FormatGroupGrid()
        {
            using (Freeze())
            {
                var gridGroupSelection = GridGroupSelection;
                gridGroupSelection.EditTextColumns[GridDataTable.Columns.InterestGroupId].Visible = false;
                gridGroupSelection.EditTextColumns[GridDataTable.Columns.InterestId].Visible = false;
                var editTextColumn = gridGroupSelection.EditTextColumns[GridDataTable.Columns.Name];
                editTextColumn.TitleObject.Caption = SboTranslation.Name;
                editTextColumn.TitleObject.Sortable = true;
                editTextColumn.Editable = false;
                var checkBoxColumn = gridGroupSelection.CheckBoxColumns[GridDataTable.Columns.Checked];
                checkBoxColumn.TitleObject.Caption = SboTranslation.Include;
                checkBoxColumn.TitleObject.Sortable = true;
                gridGroupSelection.AutoResizeColumns();
            }
        }

        private B1Grid GridGroupSelection { get { return Grids[Grid.GroupSelection]; } }

        /// <summary>
        /// Creates every item, data source and data table, and lays them out relative to one
        /// another. If a saved XML layout was loaded, none of this runs.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            // UserDataSources
            UserDatasources.Add(UserDataSource.List, BoDataType.dt_LONG_TEXT, 254);
            // These sizes bound the ids stored: for example, a group or interest id longer than 30
            // characters does not fit in GroupList or GroupSelection.
            UserDatasources.Add(UserDataSource.GroupList, BoDataType.dt_SHORT_TEXT, 30);
            UserDatasources.Add(UserDataSource.GroupSelection, BoDataType.dt_SHORT_TEXT, 30);
            UserDatasources.Add(UserDataSource.FilterDifficulty, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDataSource.AdvancedWhereCondition, BoDataType.dt_LONG_TEXT);
            UserDatasources.Add(UserDataSource.ShowExistingEmails, BoDataType.dt_SHORT_TEXT, 1);

            // DataTable
            var dataTableGroup = DataTables.Add(GridDataTable.Uid);
            // Same column order as GridDataTable.Columns; ShowSelectGroup fills them by id.
            dataTableGroup.Columns.Add(GridDataTable.Columns.InterestGroupId, BoFieldsType.ft_AlphaNumeric, 30);
            dataTableGroup.Columns.Add(GridDataTable.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
            dataTableGroup.Columns.Add(GridDataTable.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);
            dataTableGroup.Columns.Add(GridDataTable.Columns.InterestId, BoFieldsType.ft_AlphaNumeric, 30);

            var dataTableSave = DataTables.Add(SaveDataTable.Uid);
            // The save table starts empty and only AddGroupToDataTable and the
            // RemoveGroupFromDataTable overloads change it.
            dataTableSave.Columns.Add(SaveDataTable.Columns.InterestGroupId, BoFieldsType.ft_AlphaNumeric, 254);
            dataTableSave.Columns.Add(SaveDataTable.Columns.Entry, BoFieldsType.ft_AlphaNumeric, 254);
            dataTableSave.Columns.Add(SaveDataTable.Columns.ListId, BoFieldsType.ft_AlphaNumeric, 254);
            dataTableSave.Columns.Add(SaveDataTable.Columns.InterestId, BoFieldsType.ft_AlphaNumeric, 254);

            // Static Texts
            var staticTextFilter = StaticTexts.Add(StaticText.Filter, Translation.Filter, 60);
            var staticTextSelectList = StaticTexts.Add(StaticText.List, Translation.SelectList);
            var staticTextBpType = StaticTexts.Add(StaticText.BpType, SboTranslation.BpType, 60);
            var staticTextBpGroup = StaticTexts.Add(StaticText.BpGroup, SboTranslation.BpGroup, 60);
            var staticTextSelectGroups = StaticTexts.Add(StaticText.GroupList, Translation.SelectGroups);
            var staticTextSelectSubGroup = StaticTexts.AddToPane(Panelevels.GroupSelect, StaticText.SelectSubGroup, Translation.SelectSubGroup);
            var staticTextNotSeeingYouList = StaticTexts.Add(StaticText.NotSeeingYouList, Translation.MissingYourListGoToConfigurationAndClearCache, 300);
            var staticTextWhereCondition = StaticTexts.Add(StaticText.WhereCondition, Translation.SQLWhere, 60);

            // Edit Text
            var editTextDummyItemToFocus = EditTexts.Add(EditText.DummyItemToFocus, "Dummy");
            // The where text area is bound to a data source with the same id as the item, which
            // PopulateGrid reads as EditTextAdvancedWhereConditions.ValueAsString.
            var editTextAdvancedWhereCondition = EditTexts.AddTextArea(EditText.AdvancedWhereCondition, Translation.SQLWhere, EditText.AdvancedWhereCondition, 483, 49);
            // Filter controls have AffectsFormMode false so that editing them does not put the
            // form into update mode, the mode the OK handler waits for.
            editTextAdvancedWhereCondition.AffectsFormMode = false;
            // Moving the dummy item to (-1000, -1000) keeps it off screen while it still takes
            // focus for DisableSimple and DisableAdvanced.
            editTextDummyItemToFocus.Move(-1000, -1000);
            editTextDummyItemToFocus.AffectsFormMode = false;

            // Buttons
            var buttonFilter = Buttons.Add(Button.Filter, Translation.Filter);
            // SelectAll is added first but positioned later, to the left of SelectNone, which sits
            // at the bottom right.
            var buttonSelectAll = Buttons.Add(Button.SelectAll, SboTranslation.SelectAll);
            var buttonSelectNone = Buttons.AddBottomRight(Button.SelectNone, SboTranslation.SelectNone);

            // Option Buttons
            var optionBtnSimple = OptionBtns.Add(RadioButton.Simple, Translation.Simple, RadioButton.Advanced, string.Empty);
            // The two option buttons are linked so that selecting one clears the other. Simple is
            // selected in the constructor.
            var optionBtnAdvanced = OptionBtns.Add(RadioButton.Advanced, Translation.Advanced, RadioButton.Advanced, RadioButton.Simple);
            optionBtnAdvanced.Width = 250;
            optionBtnSimple.AffectsFormMode = false;
            optionBtnAdvanced.AffectsFormMode = false;

            // Combo Box
            var comboBoxList = ComboBoxes.Add(ComboBox.List, true, UserDataSource.List, 200);
            // The group combo starts disabled and is enabled by UpdateFormOnListSelect once a list
            // is chosen.
            var comboBoxGroupList = ComboBoxes.Add(ComboBox.GroupList, false, UserDataSource.GroupList, 200);
            comboBoxList.AffectsFormMode = false;
            comboBoxGroupList.DisplayDescription = true;
            comboBoxGroupList.AffectsFormMode = false;
            comboBoxGroupList.Enabled = false;
            var comboBoxGroupSelection = ComboBoxes.AddToPane(Panelevels.GroupSelect, ComboBox.GroupSelection, false, UserDataSource.GroupSelection, 200);
            comboBoxGroupSelection.DisplayDescription = true;

            // Grids
            var gridGroupSelection = Grids.AddToPane(Panelevels.GroupGrid, Grid.GroupSelection, dataTableGroup, 313, 70);

            // BP group values are filled in the constructor, with the "All" sentinel first.
            var comboBoxBpGroup = ComboBoxes.Add(ComboBox.BpGroup, true);
            comboBoxBpGroup.AffectsFormMode = false;

            // The keys are the filter codes PopulateGrid switches on, and the captions are shown
            // through description-only display.
            ValidValues itemsBpType = new ValidValues{
                    { FilterAll, Translation.All },
                    { FilterLead, Translation.Lead },
                    { FilterCustomer, Translation.Customer },
                    { FilterSupplier, Translation.Supplier },
                };
            var comboBoxBpType = ComboBoxes.Add(ComboBox.BpType, itemsBpType, true);
            comboBoxBpType.AffectsFormMode = false;

            // The main contact table starts with no columns. PopulateGrid adds them on its first
            // run.
            var dataTable = DataTables.Add(DataTable.Uid);
            var grid = Grids.Add(Grid.Add, dataTable, 780, 340);

            // Bound to ShowExistingEmails, which decides in PopulateGrid whether addresses already
            // in MailChimp are shown.
            var checkBoxShowExistingEmails = CheckBoxes.Add(CheckBox.ShowExistingEmails, Translation.IncludeEmailsAlreadyOnAListInMailChimp, UserDataSource.ShowExistingEmails, 250);
            checkBoxShowExistingEmails.AffectsFormMode = false;

            Buttons.AddOk();
            Buttons.AddCancel();

            // Positions are relative, so each item is placed after the item it refers to; changing
            // one anchor moves the items placed from it.
            buttonSelectAll.PlaceLeftTo(buttonSelectNone);
            staticTextFilter.Move(5, 105);
            staticTextSelectList.Move(5, 5);
            comboBoxList.PlaceRightTo(staticTextSelectList);
            staticTextSelectGroups.PlaceBelow(staticTextSelectList);
            comboBoxGroupList.PlaceRightTo(staticTextSelectGroups);
            staticTextNotSeeingYouList.PlaceRightTo(comboBoxList);
            gridGroupSelection.PlaceBelow(staticTextSelectGroups);
            staticTextSelectSubGroup.PlaceBelow(staticTextSelectGroups);
            comboBoxGroupSelection.PlaceBelow(comboBoxGroupList);
            staticTextSelectSubGroup.LinkTo(comboBoxGroupSelection);
            optionBtnSimple.PlaceRightTo(staticTextFilter);
            optionBtnAdvanced.PlaceRightTo(optionBtnSimple,50);
            staticTextBpType.PlaceBelow(staticTextFilter);
            comboBoxBpType.PlaceRightTo(staticTextBpType);
            staticTextBpGroup.PlaceBelow(staticTextBpType);
            comboBoxBpGroup.PlaceRightTo(staticTextBpGroup);
            buttonFilter.PlaceBelow(staticTextBpGroup);
            grid.PlaceBelow(buttonFilter);
            staticTextWhereCondition.PlaceBelow(optionBtnAdvanced);
            editTextAdvancedWhereCondition.PlaceRightTo(staticTextWhereCondition);
            checkBoxShowExistingEmails.PlaceBelow(grid);

            AddSupportForHebrewLanguage();
            // Saves the built layout so that later openings take the LoadedFromXml path and skip
            // this design step.
            SaveToXML();
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            // The help topic is set after the base call, so it replaces whatever the base set.
            e.TopicId = "MailChimpMassAdd";
        }
    }
}
