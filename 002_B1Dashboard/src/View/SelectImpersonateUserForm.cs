/*
 * Lets the user pick another SAP Business One user from a grid and, after confirming, switches the
 * dashboard to that username. The constructor builds or restores the grid and buttons, then fills
 * the grid from OUSR and centers the form inside a Freeze block. Pressing the OK item runs
 * SaveSelection, which reads the username of the first selected row and asks for confirmation. It
 * then saves the current layout and settings, overwrites the username and reloads the dashboards.
 * The column names NAME and USERNAME must match across the data table definition, the SQL aliases
 * and the grid column lookups.
 */
using System.Linq;
using Elderix.Utilities;
using B1Dashboard.IXVONIX;
using Shared.Control;
using Shared.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;

namespace B1Dashboard.View
{
    [B1Form(FormType, B1EventTypes.etItemPressed)]
    public class SelectImpersonateUserForm : ModuleFormAdapterEx
    {
        public struct Button
        {
            public const string Ok = "BOY_B1";
        }

        public struct Grid
        {
            public const string Users = "BOY_G1";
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
                }
            }
        }

        public const string FormType = "BOY_E7_SELECTIMPUSER"; 

        public SelectImpersonateUserForm()
            : base(Translation.SelectUserToImpersonate, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, width: 460, height: 365)
        {
            DesignForm();

            // Freeze is disposed at the end of the using block, after the grid is filled and the
            // form is centered.
            using (Freeze())
            {
                FillAndFormatGrid();
                Centrer();
            }
        }

        private void SaveSelection()
        {
            if (GridUsers.Rows.SelectedRows.Count > 0)
            {
                // Only the first selected row is used. Its grid index is mapped to a data table
                // row index because the sortable columns can reorder the grid relative to the data
                // table.
                var selectedRow = GridUsers.Rows.SelectedRows.First();
                var username = DataTableUsers.GetValueAsString(DataTable.Users.Columns.UserName,
                                                               GridUsers.GetDataTableRowIndex(selectedRow.GridRowIndex));

                var result = Notification.Prompt(string.Format(Translation.YouHaveSelectedToImpersonateTheUser, username));

                if (result)
                {
                    // Both saves run before OverwriteUsername, while the current username is still
                    // in effect.
                    Module.SaveDashboardLayout(); 
                    Module.SaveUserSettingsNow(); 

                    //we change the user and then completly restart the dashboard with the new settings.
                    UsernameController.OverwriteUsername(username);
                    Module.ReloadDashboards();
                } 
            }

            //close the dialog no matter what
            Close();  
        }

        private void FillAndFormatGrid()
        {
            var dataTable = DataTableUsers;
            var grid = GridUsers;

            var sqlBuilder = new SqlBuilder();
            sqlBuilder.AppendFormat(@"SELECT ");
            sqlBuilder.AppendFormat(@"U_NAME AS NAME, ");
            sqlBuilder.AppendFormat(@"USER_CODE AS USERNAME ");
            // Users whose GROUPS value is 99 are left out of the list.
            sqlBuilder.AppendFormat(@"FROM OUSR WHERE GROUPS <> 99 ");

            dataTable.ExecuteQuery(sqlBuilder.ToString());

            // The row header column is looked up by the name RowsHeader and kept at a width of 22.
            grid.EditTextColumns["RowsHeader"].Width = 22;

            var wsTitle = grid.EditTextColumns["NAME"];
            wsTitle.Title = SboTranslation.Name;
            wsTitle.Editable = false;
            wsTitle.TitleObject.Sortable = true;

            var wsTitle2 = grid.EditTextColumns["USERNAME"];
            wsTitle2.Title = SboTranslation.Username;
            wsTitle2.Editable = false;
            wsTitle2.TitleObject.Sortable = true;

            grid.AutoResizeColumns();
        }

        public override void EventItem(B1ItemEvent pVal)
        { 
            base.EventItem(pVal);

            if (pVal.IsItemPressed(Button.Ok))
            {
                SaveSelection();
            }
        }

        private void DesignForm()
        {
            if (LoadedFromXml())
                return;

            var dataTableUsers = DataTables.Add(DataTable.Users.Uid);
            // The third argument is the field size: 155 characters for the name and 25 for the
            // user code.
            dataTableUsers.Columns.Add("NAME", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 155);
            dataTableUsers.Columns.Add("USERNAME", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 25);

            // ms_Extended allows selecting several rows, although SaveSelection reads only the
            // first.
            Grids.Add(Grid.Users, dataTableUsers, 430, 280, SAPbouiCOM.BoMatrixSelect.ms_Extended).Move(5, 5);

            AddSupportForHebrewLanguage();
            // The OK button is added under the Button.Ok id, which is the id that EventItem checks
            // before calling SaveSelection.
            Buttons.AddOk(Button.Ok, SboTranslation.Ok);
            Buttons.AddCancel();

            SaveToXML();
        }

        private B1Grid GridUsers
        {
            get { return Grids[Grid.Users]; }
        }

        private B1DataTable DataTableUsers
        {
            get { return DataTables[DataTable.Users.Uid]; }
        }
    }
}
