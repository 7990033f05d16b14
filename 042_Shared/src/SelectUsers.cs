/*
 * Lets a user pick users and user groups from a checkbox grid in a fixed-size popup form, then
 * writes the chosen codes, joined by semicolons, back into a field or cell of the form that opened
 * it. A right-click on the configured item, and column if one is given, adds a context menu entry.
 * Choosing that entry calls OpenForm, which stores the source form, item, column, row and item
 * type in the popup's user data sources and pre-checks the users already listed in the target's
 * current value. Pressing OK reads those stored values back, writes the result and closes the
 * popup. The static _rowIndex carries the right-clicked row from the right-click handler to the
 * menu handler and is reset to -1 after each write.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Model;
using SBO.QuariFen.LRF;

namespace Shared
{
    public static class SelectUsers
    {
        /// <summary>
        /// The same UID serves as the context menu entry, the popup's form type and the key of its
        /// cached XML design, so item events, menu events and form loading all match on it.
        /// </summary>
        private const string SelectUsersMenuItem = "BOY_SBO_SELECTUSERS";

        //Event handling
        public static void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.FormTypeEx == SelectUsersMenuItem)
            {
                if (pVal.IsItemPressed("BOY_1"))
                {
                    Module.FeedbackSelectUsersCount++;
                    UpdateUserSelectionFrmConfiguration(eventForm);
                }
                else if (pVal.IsItemPressed("BOY_9"))
                {
                    View.UserGroupForm.OpenForm();
                }
            }
        }

        //Only used by SelectUsers addons.
        private static int _rowIndex = -1;
        /// <summary>
        /// Acts only after the menu action and only when the event form has the configured parent
        /// type. It passes on the row captured by HandleRightClickEvent, which stays -1 when no
        /// target column is configured.
        /// </summary>
        public static void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, string parentFormType, BoFormItemTypes parentTargetType, string parentTargetItem, string parentTargetColumn)
        {
            switch (pVal.MenuUID)
            {
                case SelectUsersMenuItem:
                    if (pVal.BeforeAction == false && parentFormType == eventForm.TypeEx)
                    {
                        OpenForm(eventForm, parentTargetType, parentTargetItem, parentTargetColumn, _rowIndex);
                    }
                    break;
            }
        }

        //Only used by SelectUsers addons.
        public static void HandleRightClickEvent(B1RightClickEvent pVal, B1Form eventForm, string parentFormType, string parentTargetItem, string parentTargetColumn)
        {
            if (pVal.ItemUid == parentTargetItem && eventForm.TypeEx == parentFormType)
            {
                // Without a target column, any right-click on the target item qualifies. With one,
                // only clicks in that column do, but the clicked row is stored in _rowIndex before
                // the column check is applied.
                bool isCorrectCell = true;
                if (!string.IsNullOrEmpty(parentTargetColumn))
                {
                    isCorrectCell = pVal.ColUid == parentTargetColumn;
                    _rowIndex = pVal.Row;
                }

                if (isCorrectCell == true)
                {
                    // The entry is added before the context menu is shown and removed afterwards,
                    // so it appears only for right-clicks on the target.
                    if (pVal.BeforeAction == true)
                    {
                        B1MenuItem.TopmenuSections.Data.AddMenuItem(SelectUsersMenuItem, LRF.Translation.SelectUsers);
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem(SelectUsersMenuItem);
                    }
                }
            }
        }

        //Read datatable and return string of selected users
        private static string GetSelectedUsersString(B1DataTable dt)
        {
            // Appends the USERNAME of every row whose CHECKED is "Y", each followed by ';'. For
            // example, checked rows "ann" and "bob" build "ann;bob;", which is trimmed to
            // "ann;bob". With no checked rows the result stays empty.
            string selectedUsers = string.Empty;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString("CHECKED", i) == "Y")
                {
                    selectedUsers += dt.GetValueAsString("USERNAME", i);
                    selectedUsers += ";";
                }
            }

            //remove last semicolumn
            if (selectedUsers != string.Empty)
            {
                selectedUsers = selectedUsers.Substring(0, selectedUsers.Length - 1);
            }
            return selectedUsers;
        }

        private static void UpdateUserSelectionFrmConfiguration(B1Form formUserSelection)
        {
            // BOY_4 holds the UniqueID that OpenForm stored, so the form that opened the popup is
            // found again here.
            B1Form formSourceFrm = B1Form.GetForm(formUserSelection.UserDatasources["BOY_4"].ValueAsString);

            string targetItemString = formUserSelection.UserDatasources["BOY_5"].ValueAsString;
            string targetColumnString = formUserSelection.UserDatasources["BOY_7"].ValueAsString;
            int targetRow = formUserSelection.UserDatasources["BOY_8"].ValueAsInteger;
            BoFormItemTypes targetType = (BoFormItemTypes)formUserSelection.UserDatasources["BOY_6"].ValueAsInteger;

            B1DataTable dt = formUserSelection.DataTables["BOY_3"];

            formSourceFrm.Select();
            // The selection is read from the popup's own data table, so it must be taken before
            // the popup is closed.
            string selectedUsers = GetSelectedUsersString(dt);

            formUserSelection.Close();

            // Edit fields receive the whole string, grids set the data table cell at the stored
            // column and row, and matrices set the column cell. Any other type throws, and by then
            // the popup is already closed.
            switch (targetType)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    formSourceFrm.Items[targetItemString].ItemValue = selectedUsers;
                    break;
                case BoFormItemTypes.it_GRID:
                    formSourceFrm.Grids[targetItemString].DataTable.SetValue(targetColumnString,
                                                                             targetRow,
                                                                             selectedUsers);
                    break;
                case BoFormItemTypes.it_MATRIX:
                    //  ɜ Notice that the column should already have been added.
                    formSourceFrm.Matrixes[targetItemString].
                                  Columns[targetColumnString].SetValue(targetRow, selectedUsers);
                    break;
                default:
                    throw new Exception("Unsupported parentTargetType in select user");
            }

            // A form in OK mode is switched to update mode, so the written value is treated as a
            // change to be saved.
            if (formSourceFrm.Mode == BoFormMode.fm_OK_MODE)
            {
                formSourceFrm.SwitchToUpdate();
            }

            // Resets the row, so a later menu call without a new right-click passes -1.
            _rowIndex = -1;
        }

        private static B1Form DesignFrmSelectUsers()
        {
            // Loads the design cached under the menu UID. The form is built and saved to XML only
            // when no cached design is found, so later opens reuse it.
            B1Form frmSelectUsers = B1Form.GetFromXml(SelectUsersMenuItem);
            if (frmSelectUsers == null)
            {
                frmSelectUsers = new B1Form(LRF.Translation.SelectUsers, SelectUsersMenuItem, BoFormBorderStyle.fbs_Fixed, 460, 350, false);

                frmSelectUsers.UserDatasources.Add("BOY_4", BoDataType.dt_SHORT_TEXT, 100); //Source form type
                frmSelectUsers.UserDatasources.Add("BOY_7", BoDataType.dt_SHORT_TEXT, 20); //Source form column
                frmSelectUsers.UserDatasources.Add("BOY_5", BoDataType.dt_SHORT_TEXT, 20); //Source item
                frmSelectUsers.UserDatasources.Add("BOY_8", BoDataType.dt_SHORT_NUMBER); //Source row
                frmSelectUsers.UserDatasources.Add("BOY_6", BoDataType.dt_SHORT_NUMBER); //Source type

                B1Button btnOk = frmSelectUsers.Buttons.AddOk("BOY_1", SboTranslation.Ok);
                B1Button btnCancel = frmSelectUsers.Buttons.AddCancel();
                B1Button btnUserGroups = frmSelectUsers.Buttons.AddBottomRight("BOY_9", LRF.Translation.Usergroups, 200);

                B1DataTable dt = frmSelectUsers.DataTables.Add("BOY_3");
                // CHECKED holds a single character, "Y" or "N", which the grid shows as a
                // checkbox.
                dt.Columns.Add("CHECKED", BoFieldsType.ft_Text, 1);
                dt.Columns.Add("NAME", BoFieldsType.ft_Text, 155);
                dt.Columns.Add("USERNAME", BoFieldsType.ft_Text, 25);

                B1Grid grd = frmSelectUsers.Grids.Add("BOY_2", dt, 430, 280, BoMatrixSelect.ms_None);
                grd.Move(5, 5);

                frmSelectUsers.AddSupportForHebrewLanguage();

                frmSelectUsers.SaveToXML();
            }
            return frmSelectUsers;
        }

        /// <summary>
        /// parentTargetRow is used only for grid and matrix targets. An edit target ignores it and
        /// the column.
        /// </summary>
        public static void OpenForm(B1Form eventForm, BoFormItemTypes parentTargetType, string parentTargetItem, string parentTargetColumn = null, int parentTargetRow = 0)
        {
            B1Form frmSelectUsers = DesignFrmSelectUsers();
            try
            {
                // The finally block unfreezes the form even if the query or a column lookup
                // throws.
                frmSelectUsers.Freeze();

                frmSelectUsers.UserDatasources["BOY_4"].ValueAsString = eventForm.UniqueID;
                frmSelectUsers.UserDatasources["BOY_7"].ValueAsString = parentTargetColumn;
                frmSelectUsers.UserDatasources["BOY_5"].ValueAsString = parentTargetItem;
                frmSelectUsers.UserDatasources["BOY_8"].ValueAsInteger = parentTargetRow;
                frmSelectUsers.UserDatasources["BOY_6"].ValueAsInteger = Convert.ToInt32(parentTargetType);

                string selectedUsers = string.Empty;

                // Reads the target's current value so those users start checked. An unlisted item
                // type leaves it empty, and nothing is pre-checked.
                switch (parentTargetType)
                {
                    case BoFormItemTypes.it_EDIT:
                    case BoFormItemTypes.it_EXTEDIT:
                        selectedUsers = eventForm.EditTexts[parentTargetItem].ValueAsString;
                        break;
                    case BoFormItemTypes.it_GRID:
                        selectedUsers = eventForm.Grids[parentTargetItem].DataTable.GetValueAsString(parentTargetColumn, parentTargetRow);
                        break;
                    case BoFormItemTypes.it_MATRIX:
                        selectedUsers = eventForm.Matrixes[parentTargetItem].Columns[parentTargetColumn].
                                                  GetValueAsString(parentTargetRow);
                        break;
                }

                B1DataTable dt = frmSelectUsers.DataTables["BOY_3"];
                B1Grid grd = frmSelectUsers.Grids["BOY_2"];

                StringBuilder query = new StringBuilder();

                // Combines the user group table with OUSR, leaving out rows whose GROUPS is 99.
                // Every row starts as 'N'. TYPE is the enum's integer cast to text, so it matches
                // the combo keys set below. The query result also defines the table's columns,
                // which is why TYPE exists for the grid even though the design only adds three
                // columns.
                query.AppendFormat("SELECT 'N' AS CHECKED, ");
                query.AppendFormat("Name AS NAME, ");
                query.AppendFormat("Code AS USERNAME, ");
                query.AppendFormat("CAST({0} AS VARCHAR(2)) AS TYPE ", Convert.ToInt32(SelectUserType.UserGroup));
                query.AppendFormat("FROM [@{0}] ", "BOY_B1UP_USERGROUP");
                query.AppendFormat("UNION ALL ");
                query.AppendFormat("SELECT 'N' AS CHECKED, ");
                query.AppendFormat("U_NAME AS NAME, ");
                query.AppendFormat("USER_CODE AS USERNAME, ");
                query.AppendFormat("CAST({0} AS VARCHAR(2)) AS TYPE ", Convert.ToInt32(SelectUserType.User));
                query.AppendFormat("FROM OUSR WHERE GROUPS <> 99 ");

                dt.ExecuteQuery(query.ToString());

                grd.EditTextColumns["RowsHeader"].Width = 22;
                B1GridColumnCheckBox colCheck = grd.CheckBoxColumns["CHECKED"];
                colCheck.Title = string.Empty;
                colCheck.Editable = true;
                colCheck.TitleObject.Sortable = true;

                B1GridColumnEditText colName = grd.EditTextColumns["NAME"];
                colName.Title = SboTranslation.Name;
                colName.Editable = false;
                colName.TitleObject.Sortable = true;

                B1GridColumnComboBox colType = grd.ComboBoxColumns["TYPE"];
                colType.Title = SboTranslation.Type;
                colType.Editable = false;
                colType.TitleObject.Sortable = true;
                // Shows the description of each valid value rather than its numeric key.
                colType.DisplayType = BoComboDisplayType.cdt_Description;

                if (colType.ValidValues.Count == 0) //validValues are global so we should only set them once.
                {
                    // Keys are the enum integers as strings, the same text the query puts in TYPE.
                    // For example, a user row shows SboTranslation.User.
                    Dictionary<string, string> validTypes = new Dictionary<string, string>()
                    {
                        { Convert.ToInt32(SelectUserType.User).ToString(), SboTranslation.User },
                        { Convert.ToInt32(SelectUserType.UserGroup).ToString(), LRF.Translation.UserGroup},
                    };
                    colType.SetValidValues(validTypes);
                }

                B1GridColumnEditText colUsername = grd.EditTextColumns["USERNAME"];
                colUsername.Title = SboTranslation.Username;
                colUsername.Editable = false;
                colUsername.TitleObject.Sortable = true;

                grd.AutoResizeColumns();

                // Must run after the query, because executing the query replaces every row with an
                // unchecked one.
                CheckAlreadySelectedUsers(selectedUsers, dt);
            }
            finally
            {
                frmSelectUsers.UnFreeze();
            }
        }

        /// <summary>
        /// Matching is case-insensitive because both the list and each USERNAME are lowercased.
        /// Because each match is removed, a code that appears once in the list checks only the
        /// first row carrying it in table order, even if a user group and a user share that code.
        /// </summary>
        private static void CheckAlreadySelectedUsers(string alreadySelectedUsers, B1DataTable dt)
        {
            var users = GetUserList(alreadySelectedUsers);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string row = dt.GetValueAsString("USERNAME", i);
                if (users.Contains(row.ToLowerInvariant()))
                {
                    dt.SetValue("CHECKED", i, "Y");
                    users.Remove(row.ToLowerInvariant()); //if maybe someone have the same username in the userlist twice.
                }
            }
        }

        private static List<string> GetUserList(string alreadySelectedUsers)
        {
            // Lowercases the value and splits it on ';', dropping empty entries. For example,
            // "Ann;;Bob;" gives ["ann", "bob"], and an empty string gives an empty list. Spaces
            // are not trimmed, so " bob" would not match "bob".
            return alreadySelectedUsers.ToLowerInvariant().Split(
                    new[] { ';' },
                    StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
