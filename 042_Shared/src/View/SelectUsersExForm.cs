/*
 * Shows a grid of user groups and users with check boxes plus an include/exclude radio pair, and
 * hands the chosen set back to the caller through a callback. The constructor builds or reloads
 * the layout and sets the radio value from the caller's setting. It then runs one query that
 * unions groups and users into the grid's data table, and ticks the rows named in the caller's
 * semicolon list. Pressing OK reads the checked rows back into a semicolon list, pairs that list
 * with the radio value, invokes the callback and closes the form. The user-groups button opens the
 * separate group maintenance form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Model;

namespace Shared.View
{
    /// <summary>
    /// The attribute ties this class to FormType and to item-pressed events, which are what
    /// EventItem reacts to.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ET_ITEM_PRESSED)]
    public class SelectUsersExForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Setup order matters: Design must create the datasource, data table and grid before they
        /// are filled, and FillAndFormatGrid must load the rows before CheckAlreadySelectedUsers
        /// can tick them. The using block keeps the form frozen while it is filled and releases it
        /// at the end.
        /// </summary>
        public SelectUsersExForm(Action<SelectUserResult> resultAction, string alreadySelectedUsers, UserSetting userSetting)
            : base(LRF.Translation.SelectUsers, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 460, 365)
        {
            _resultAction = resultAction;
            Design();
            using (Freeze())
            {
                // The radio pair shares this datasource, and its buttons turn on at "0" (include)
                // and "1" (exclude), so a setting whose integer value is 1 starts with Exclude
                // selected.
                UserDatasourceUserIncludeExclude.ValueAsString = ((int)userSetting).ToString();
                FillAndFormatGrid();
                CheckAlreadySelectedUsers(alreadySelectedUsers);
                Centrer();
            }
        }

        /// <summary>
        /// OK bumps the module's feedback counter before SaveSelection, which closes the form. The
        /// user-groups button only opens the group form and leaves this one open.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            if (pVal.IsItemPressed(Button.Ok))
            {
                Module.FeedbackSelectUsersCount++;
                SaveSelection();
            }
            else if (pVal.IsItemPressed(Button.UserGroups))
            {
                UserGroupForm.OpenForm();
            }
        }

        /// <summary>
        /// The selection and the radio value are read before Close because both belong to this
        /// form. A null callback is skipped, but the form still closes.
        /// </summary>
        private void SaveSelection()
        {
            var result = GetSelectedUsersString();
            var settings = (UserSetting)UserDatasourceUserIncludeExclude.ValueAsInteger;
            _resultAction?.Invoke(new SelectUserResult(result, settings));
            Close();
        }

        /// <summary>
        /// Ticks each grid row whose user name, once lowercased, appears in the caller's list, so
        /// matching ignores case: "Alice;BOB" ticks rows named alice and Bob. Rows not in the list
        /// keep the 'N' set by the query.
        /// </summary>
        private void CheckAlreadySelectedUsers(string alreadySelectedUsers)
        {
            var alreadySelectedUsersList = GetUserList(alreadySelectedUsers);
            var dt = DataTableUsers;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string username = dt.GetValueAsString(DataTable.Users.Columns.UserName, i);
                if (alreadySelectedUsersList.Contains(username.ToLowerInvariant()))
                {
                    dt.SetValue(DataTable.Users.Columns.Checked, i, "Y");
                    alreadySelectedUsersList.Remove(username);
                }
            }
        }

        /// <summary>
        /// Splits on ';' and drops empty entries, so "Ann;;Bob;" becomes ["ann", "bob"]. An empty
        /// string yields an empty list and ticks nothing.
        /// </summary>
        private List<string> GetUserList(string alreadySelectedUsers)
        {
            return alreadySelectedUsers.ToLowerInvariant().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .ToList();
        }

        /// <summary>
        /// Joins the UserName of every row whose check box holds "Y", in grid order, then strips
        /// the trailing separator: with ann and grp1 checked, "ann;grp1;" becomes "ann;grp1". With
        /// nothing checked, the result is an empty string.
        /// </summary>
        private string GetSelectedUsersString()
        {
            var selectedUsers = string.Empty;
            var dt = DataTableUsers;
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(DataTable.Users.Columns.Checked, i) == "Y")
                {
                    selectedUsers += dt.GetValueAsString(DataTable.Users.Columns.UserName, i);
                    selectedUsers += ";";
                }
            }
            if (selectedUsers != string.Empty)
                selectedUsers = selectedUsers.Substring(0, selectedUsers.Length - 1);
            return selectedUsers;
        }

        /// <summary>
        /// One UNION ALL query loads both kinds of entry into the same four columns. It takes user
        /// group rows from the table named after UserGroupForm.FormType, then users from OUSR,
        /// leaving out those whose GROUPS value is 99. Every row starts unchecked as 'N', and Type
        /// holds the numeric SelectUserType as text so that the combo column below can show its
        /// description.
        /// </summary>
        private void FillAndFormatGrid()
        {
            var dt = DataTableUsers;
            var gridUsers = GridUsers;
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT \'N\' AS {0}, ", DataTable.Users.Columns.Checked);
            sb.AppendFormat("Name AS {0}, ", DataTable.Users.Columns.Name);
            sb.AppendFormat("Code AS {0}, ", DataTable.Users.Columns.UserName);
            sb.AppendFormat("CAST({0} AS VARCHAR(2)) AS {1} ", Convert.ToInt32(SelectUserType.UserGroup), DataTable.Users.Columns.Type);
            sb.AppendFormat("FROM [@{0}] ", UserGroupForm.FormType);
            sb.AppendFormat("UNION ALL ");
            sb.AppendFormat("SELECT \'N\' AS {0}, ", DataTable.Users.Columns.Checked);
            sb.AppendFormat("U_NAME AS {0}, ", DataTable.Users.Columns.Name);
            sb.AppendFormat("USER_CODE AS {0}, ", DataTable.Users.Columns.UserName);
            sb.AppendFormat("CAST({0} AS VARCHAR(2)) AS {1} ", Convert.ToInt32(SelectUserType.User), DataTable.Users.Columns.Type);
            sb.AppendFormat("FROM OUSR WHERE GROUPS <> 99 ");
            dt.ExecuteQuery(sb.ToString());
            // Only the check box column is editable; name, type and user name are display-only,
            // and every column sorts by its header.
            gridUsers.EditTextColumns["RowsHeader"].Width = 22;
            var checkedColumn = gridUsers.CheckBoxColumns[DataTable.Users.Columns.Checked];
            checkedColumn.Title = string.Empty;
            checkedColumn.Editable = true;
            checkedColumn.TitleObject.Sortable = true;
            var nameColumn = gridUsers.EditTextColumns[DataTable.Users.Columns.Name];
            nameColumn.Title = SboTranslation.Name;
            nameColumn.Editable = false;
            nameColumn.TitleObject.Sortable = true;
            var typeColumn = gridUsers.ComboBoxColumns[DataTable.Users.Columns.Type];
            typeColumn.Title = SboTranslation.Type;
            typeColumn.Editable = false;
            typeColumn.TitleObject.Sortable = true;
            typeColumn.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_Description;
            // Valid values are added only when the column has none yet, so filling the grid again
            // still leaves one entry per type.
            if (typeColumn.ValidValues.Count == 0)
            {
                var validValues = new Dictionary<string, string>
                {
                    { Convert.ToInt32(SelectUserType.User).ToString(), SboTranslation.User },
                    { Convert.ToInt32(SelectUserType.UserGroup).ToString(), LRF.Translation.UserGroup }
                };
                typeColumn.SetValidValues(validValues);
            }
            var userName = gridUsers.EditTextColumns[DataTable.Users.Columns.UserName];
            userName.Title = SboTranslation.Username;
            userName.Editable = false;
            userName.TitleObject.Sortable = true;
            gridUsers.AutoResizeColumns();
        }

        /// <summary>
        /// When the layout was already saved to XML, it is reloaded from there and nothing below
        /// runs; otherwise the items are built once and saved for later instances. The
        /// include/exclude datasource is one character long and holds "0" or "1", and both buttons
        /// use "X" as their off value.
        /// </summary>
        private void Design()
        {
            if (LoadedFromXml())
                return;
            UserDatasources.Add(UserDatasource.UserIncludeExclude, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
            var dataTable = DataTables.Add(DataTable.Users.Uid);
            dataTable.Columns.Add(DataTable.Users.Columns.Checked, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
            dataTable.Columns.Add(DataTable.Users.Columns.Name, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 155);
            dataTable.Columns.Add(DataTable.Users.Columns.UserName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 25);
            var grid = Grids.Add(Grid.Users, dataTable, 430, 280);
            var btnUserInclude = OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, UserDatasource.UserIncludeExclude);
            var btnUserExclude = OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, UserDatasource.UserIncludeExclude, RadioButton.UserInclude);
            btnUserInclude.Width = 90;
            btnUserExclude.Width = 110;
            btnUserInclude.ValOn = "0";
            btnUserInclude.ValOff = "X";
            btnUserExclude.ValOn = "1";
            btnUserExclude.ValOff = "X";
            btnUserInclude.Move(5, 5);
            btnUserExclude.PlaceRightTo(btnUserInclude);
            grid.PlaceBelow(btnUserInclude);
            AddSupportForHebrewLanguage();
            Buttons.AddOk(Button.Ok, SboTranslation.Ok);
            Buttons.AddCancel();
            Buttons.AddBottomRight(Button.UserGroups, LRF.Translation.Usergroups, 200);
            SaveToXML();
        }

        /// <summary>
        /// These three properties look their item up by UID on each access instead of keeping a
        /// reference.
        /// </summary>
        private B1Grid GridUsers
        {
            get { return Grids[Grid.Users]; }
        }

        private B1DataTable DataTableUsers
        {
            get { return DataTables[DataTable.Users.Uid]; }
        }

        private B1UserDatasource UserDatasourceUserIncludeExclude
        {
            get { return UserDatasources[UserDatasource.UserIncludeExclude]; }
        }

        /// <summary>
        /// Form type used by the B1Form attribute above; the nested structs give the UIDs of the
        /// items that Design creates.
        /// </summary>
        public const string FormType = "BOY_SBO_SELUSERSEX";

        /// <summary>
        /// Only SaveSelection invokes this callback, when OK is pressed.
        /// </summary>
        private readonly Action<SelectUserResult> _resultAction;

        public struct Button
        {
            public const string Ok = "BOY_B1";
            public const string UserGroups = "BOY_B2";
        }

        public struct DataTable
        {
            public struct Users
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    public const string UserName = "USERNAME";
                    public const string Name = "NAME";
                    public const string Checked = "CHECKED";
                    public const string Type = "TYPE";
                }
            }
        }

        public struct Grid
        {
            public const string Users = "BOY_G1";
        }

        private struct RadioButton
        {
            public const string UserInclude = "BOY_RB1";
            public const string UserExclude = "BOY_RB2";
        }

        private struct UserDatasource
        {
            public const string UserIncludeExclude = "BOY_U1";
        }
    }
}
