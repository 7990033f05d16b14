/*
 * Extends the license administration system form with an optional alternative view. When the
 * platform version supports it and the saved configuration enables it, the native user matrix is
 * moved off screen and replaced by a sortable, filterable grid of users, with the license matrices
 * rearranged around it. Each grid row keeps the row number of the same user in the hidden matrix,
 * so selecting a grid row focuses that user in the matrix. When the view is not enabled, only a
 * link is added that builds the same view on demand. The "always use" checkbox is written back to
 * the configuration when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.SystemForms;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.View
{
    /// <summary>
    /// Attaches to system form type "60070"; native items such as MatrixUser, MatrixLicenses and
    /// ButtonRefresh are used here as members of the base form.
    /// </summary>
    [B1Form("60070")]
    public class SapLicenseForm : LicenseAdministrationSystemForm
    {
        /// <summary>
        /// Set once the enhanced layout has been built, either at load or through the link; only
        /// then does closing the form save the checkbox setting.
        /// </summary>
        private bool _isEnhancedVersion;

        #region UI Elements

        /// <summary>
        /// UIDs of the items this class adds to the native form, used both when DesignForm creates
        /// them and when EventItem matches events against them.
        /// </summary>
        public struct Button
        {
            public const string Filter = "BOY_B1";
        }


        private struct CheckBox
        {
            public const string AlwaysUseEnhancedView = "BOY_C1";
        }


        internal struct ComBobox
        {
            public const string Filter = "BOY_CB1";
        }


        /// <summary>
        /// Layout of the grid's data table; RowId and UserId are hidden columns that tie each grid
        /// row back to its hidden matrix row and to the user record.
        /// </summary>
        internal struct DataTable
        {
            public struct EnhancedUser
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    public const string UserName = "BOY_DT1a";
                    public const string Name = "BOY_DT1b";
                    public const string SuperUser = "BOY_DT1c";
                    public const string Locked = "BOY_DT1d";
                    public const string RowId = "BOY_DT1e";
                    public const string UserId = "BOY_DT1f";
                }
            }
        }


        internal struct EditText
        {
            public const string Filter = "BOY_E1";
        }


        internal struct Grid
        {
            public const string Users = "BOY_G1";
        }


        internal struct StaticText
        {
            public const string Filter = "BOY_S1";
            public const string TryEnhancedVersion = "BOY_S2";
        }


        private struct UserdataSource
        {
            public const string Filter = "BOY_U1";
            public const string AlwaysUseEnhancedView = "BOY_U2";
            public const string Find = "BOY_U3";
        }
        /// <summary>
        /// Typed lookups by UID, only meaningful once DesignForm has added the items.
        /// </summary>
        private B1ComboBox ComboBoxFilter
        {
            get { return ComboBoxes[ComBobox.Filter]; }
        }
        private B1UserDatasource UserDataSourceFilter
        {
            get { return UserDatasources[UserdataSource.Filter]; }
        }
        private B1UserDatasource UserDatasourceFind
        {
            get { return UserDatasources[UserdataSource.Find]; }
        }
        private B1Grid GridUser
        {
            get { return Grids[Grid.Users]; }
        }
        private B1UserDatasource UserDatasourceAlwaysUseThisView
        {
            get { return UserDatasources[UserdataSource.AlwaysUseEnhancedView]; }
        }
        private B1DataTable DataTableEnhancedUser
        {
            get { return DataTables[DataTable.EnhancedUser.Uid]; }
        }
        private B1Button ButtonFilter { get { return Buttons[Button.Filter]; }}
        #endregion

        /// <summary>
        /// Both checks must pass for the enhanced layout to be built immediately. If the version
        /// supports it but the configuration has it off, a blue underlined link is placed right of
        /// Cancel instead, and pressing it later calls TryEnhancedView. On versions without support
        /// the form is left unchanged.
        /// </summary>
        public override void SystemFormLoading()
        {
            if (SBO.Enviroment.SboVersion.IsEnhancedLicenseAdministrationSupported())
            {
                if (ConfigurationController.GetConfiguration().Usability.EnhancedLicenseAdministation)
                {
                    _isEnhancedVersion = true;
                    // Freeze suppresses redraws while many items are created and moved; the using
                    // block ends the freeze when disposed.
                    using (Freeze())
                    {
                        InititiateForm();
                    }
                }
                else
                {
                    var tryTheEnhancedVersion = StaticTexts.Add(StaticText.TryEnhancedVersion, Translation.TryTheEnhancedVersion, width: 150);
                    tryTheEnhancedVersion.ForeColorEx = Color.FromArgb(0, 0, 255);
                    tryTheEnhancedVersion.TextStyle = BoTextStyle.ts_UNDERLINE;
                    tryTheEnhancedVersion.PlaceRightTo(ButtonCancel);
                }
            }
            
        }

        /// <summary>
        /// Rebuilds the grid from the controller's user list for the selected filter key, then
        /// narrows it by the find text. Each user is paired with its 1-based row in the hidden
        /// matrix, found by username in that matrix's column "1". A username occurring twice in the
        /// matrix makes the dictionary Add throw, and a listed user absent from the matrix makes
        /// the lookup at the Select throw.
        /// </summary>
        private void Fill()
        {
            List<LicenceUser> users = new LicenceAdministrationController().GetAllUsers((FilterKey)UserDataSourceFilter.ValueAsInteger);
            Dictionary<string, int> mapping = new Dictionary<string, int>();
            int i = 1;
            foreach (B1MatrixRow row in MatrixUser.Rows)
            {
                mapping.Add(row.GetValueAsString("1"), i);
                i++;
            }

            // Case-insensitive substring match on name or username; for example find text "do"
            // keeps a user "jdoe" and drops "manager". An empty find text keeps the whole list.
            if (!string.IsNullOrEmpty(UserDatasourceFind.ValueAsString))
                users = users.Where(x => x.Name.ToUpperInvariant().Contains(UserDatasourceFind.ValueAsString.ToUpperInvariant()) ||
                                         x.Username.ToUpperInvariant().Contains(UserDatasourceFind.ValueAsString.ToUpperInvariant())).ToList();

            // RowId comes from the mapping: if the matrix rows are manager then jdoe, jdoe gets
            // RowId 2.
            var usersViewmodel = users.Select(user => new LicenceUserViewModel(user.Username, user.Name, user.Superuser, user.Locked, user.UserId, mapping[user.Username])).ToList();
            using (Freeze())
            {
                // With no matches the grid is emptied, formatting is reapplied to the empty
                // columns, the hidden matrix selection is cleared so no earlier user stays
                // selected there, and Refresh is disabled.
                if (usersViewmodel.Count == 0)
                {
                    DataTableEnhancedUser.Rows.Clear();
                    Format();
                    ClearMatrixSelection();
                    ButtonRefresh.Enabled = false;
                    return;
                }

                // Replace discards the previous rows; Format runs after every load, including the
                // empty case, so captions, widths and hidden columns are set again each time.
                B1DataTable.LoadData(this, usersViewmodel, true, B1DataTableLoadMethod.Replace);
                Format();

                // Clicks the first column at row 0 once the list is loaded.
                GridUser.Columns[0].Click(0, false, -1);
                ButtonRefresh.Enabled = true;
            }
        }
        /// <summary>
        /// Display settings: no row headers, UserId and RowId hidden, every visible column sortable
        /// and read-only. The username column gets linked object type "143", which gives it the
        /// link arrow whose press EventItem turns into NavigateToUser.
        /// </summary>
        private void Format()
        {
            GridUser.RowHeaders.Width = 0;
            GridUser.EditTextColumns[DataTable.EnhancedUser.Columns.UserId].Visible = false;

            B1GridColumnEditText uname = GridUser.EditTextColumns[DataTable.EnhancedUser.Columns.UserName];
            uname.TitleObject.Sortable = true;
            uname.TitleObject.Caption = SboTranslation.Username;
            uname.Editable = false;
            uname.LinkedObjectType = "143";
            uname.Width = 85;

            var name = GridUser.EditTextColumns[DataTable.EnhancedUser.Columns.Name];
            name.TitleObject.Sortable = true;
            name.TitleObject.Caption = SboTranslation.Name;
            name.Editable = false;
            name.Width = 85;

            GridUser.EditTextColumns[DataTable.EnhancedUser.Columns.RowId].Visible = false;

            B1GridColumnCheckBox suser = GridUser.CheckBoxColumns[DataTable.EnhancedUser.Columns.SuperUser];
            suser.TitleObject.Sortable = true;
            suser.TitleObject.Caption = SboTranslation.Superuser;
            suser.Editable = false;
            suser.Width = 70;

            B1GridColumnCheckBox locked = GridUser.CheckBoxColumns[DataTable.EnhancedUser.Columns.Locked];
            locked.TitleObject.Sortable = true;
            locked.TitleObject.Caption = SboTranslation.Locked;
            locked.Editable = false;
            locked.Width = 65;
        }
        /// <summary>
        /// Builds the enhanced layout on top of the native form. The user matrix is moved off
        /// screen rather than removed, because SelectRow and ClearMatrixSelection still drive it.
        /// Filter, find and checkbox controls are added with their user datasources, the six-column
        /// table behind the grid is created, and native items are repositioned around the grid. If
        /// anything throws, the user is told and the view is switched off in the saved
        /// configuration, so the next load takes the plain path.
        /// </summary>
        private void DesignForm()
        {
            try
            {
                var width = 680;
                var height = 450;
                MatrixUser.MoveOffScreen();

                this.ClientWidth = width;
                this.ClientHeight = height;
                // Datasources come before the controls bound to them: the checkbox source holds
                // one character, the filter source a number, the find source up to 155 characters.
                UserDatasources.Add(UserdataSource.AlwaysUseEnhancedView, BoDataType.dt_SHORT_TEXT, 1);
                UserDatasources.Add(UserdataSource.Filter, BoDataType.dt_LONG_NUMBER);
                UserDatasources.Add(UserdataSource.Find, BoDataType.dt_SHORT_TEXT, 155);

                var filterLabel = StaticTexts.AddToPane(1, StaticText.Filter, SboTranslation.Filter);
                var userGroup = ComboBoxes.AddToPane(1, ComBobox.Filter, true, UserdataSource.Filter, 180);
                // AffectsFormMode false keeps choosing a filter, ticking the box or typing a
                // search from putting the form into update mode.
                userGroup.AffectsFormMode = false;
                var enhancedView = CheckBoxes.Add(CheckBox.AlwaysUseEnhancedView, Translation.AlwaysUseEnhancedView, UserdataSource.AlwaysUseEnhancedView, 200);
                enhancedView.AffectsFormMode = false;

                var find = EditTexts.AddToPane(1, EditText.Filter, SboTranslation.Filter, UserdataSource.Find, 180);
                find.AffectsFormMode = false;
                var filter =Buttons.AddToPane(1, Button.Filter, SboTranslation.Filter, 50, 14);


                var dt = DataTables.Add(DataTable.EnhancedUser.Uid);
                dt.Columns.Add(DataTable.EnhancedUser.Columns.UserName, BoFieldsType.ft_AlphaNumeric, 25);
                dt.Columns.Add(DataTable.EnhancedUser.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
                dt.Columns.Add(DataTable.EnhancedUser.Columns.SuperUser, BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(DataTable.EnhancedUser.Columns.Locked, BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(DataTable.EnhancedUser.Columns.UserId, BoFieldsType.ft_Integer, 254);
                dt.Columns.Add(DataTable.EnhancedUser.Columns.RowId, BoFieldsType.ft_Integer, 254);

                // Grid bound to the table above, 325 by 300, so its columns follow the six table
                // columns.
                var users = Grids.AddToPane(1, Grid.Users, dt, 325, 300, BoMatrixSelect.ms_Auto);

                // Placement is relative, so each item is positioned against one already placed;
                // moving a line changes everything placed after it.
                filterLabel.PlaceBelow(StaticTextCompany, 5);
                find.PlaceBelow(EditTextCompany, 5);
                find.LinkTo(filterLabel);
                filter.PlaceRightTo(find, 5);
                userGroup.PlaceBelow(find);
                users.PlaceBelow(filterLabel, 20);

                MatrixLicenses.PlaceRightTo(GridUser);
                MatrixLicenses.Height = 224;
                MatrixExternalLicenses.PlaceBelow(MatrixLicenses);
                StaticTextLicense.PlaceAboveEx(MatrixLicenses, 42);

                EditTextLicense.PlaceRightTo(StaticTextLicense);


                ButtonChange.PlaceRightTo(EditTextLicense, 5);
                ButtonChange.Move(0, -2);

                RectangleTop.Width = 340;
                RectangleBottom.Width = 674;
                RectangleLeft.Height = 370;
                RectangleRight.Height = 370;
                RectangleBottom.PlaceBelow(RectangleLeft, 0);
                RectangleRight.PlaceRightTo(RectangleTop, 0);


                EditTextCompany.Width = 180;
                EditTextLicenseServer.Width = 315;
                StaticTextPort.PlaceRightTo(EditTextLicenseServer);
                EditTextPort.PlaceRightTo(StaticTextPort);

                ButtonBrowse.PlaceRightTo(EditTextPort);
                ButtonBrowse.Move(0, -2);

                MatrixLicenseComponents.Height = 300;
                MatrixAssignment.Height = 320;
                MatrixAssignment.Width = 625;


                // Bottom buttons go from the corners inward: Refresh at bottom right with the
                // other two leftwards, OK at bottom left with Cancel and the checkbox to its
                // right.
                PlaceButtonBottomRight(ButtonRefresh);
                ButtonImportLicenseFile.PlaceLeftTo(ButtonRefresh);
                ButtonLicenseServerLockedUnlocked.PlaceLeftTo(ButtonImportLicenseFile);


                PlaceButtonButtomLeft(ButtonOk);
                ButtonCancel.PlaceRightTo(ButtonOk, 5);
                enhancedView.PlaceRightTo(ButtonCancel, 2);
                enhancedView.Move(0, 3);
            }
            catch (Exception ex)
            {
                // Turning the view off in the stored configuration stops a failing layout from
                // being attempted on every load; the form keeps whatever partly built state it
                // reached.
                Notification.MessageBox("Could not show enhanced version: " + ex.Message + Environment.NewLine + "Enhanced version is now disabled. Please try again");
                Config config = ConfigurationController.GetConfiguration();
                config.Usability.EnhancedLicenseAdministation = false;
                ConfigurationController.UpdateConfiguration(config);
            }
        }

        /// <summary>
        /// Branches are tried in order and each handled case returns. A grid press on a data row
        /// (Row not -1) is therefore handled as a selection before the title-click branch further
        /// down is reached.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.IsItemPressed(Grid.Users) && pVal.Row != -1)
            {
                SelectRow(pVal);
                return;
            }

            if (pVal.IsColumnLinkedButtonPressed(Grid.Users, DataTable.EnhancedUser.Columns.UserName))
            {
                NavigateToUser(pVal);
                return;
            }
          
            if (pVal.IsItemPressed(Button.Filter))
            {
                Fill();
                return;
            }

            if (pVal.IsComboSelect(ComBobox.Filter))
            {
                Fill();
                return;
            }

            if (pVal.IsFormClosing())
            {
                SetUseEnhancedView();
                return;
            }

            if (pVal.IsItemPressed(StaticText.TryEnhancedVersion))
            {
                TryEnhancedView();
                return;
            }

            // A click before action with Row -1, such as on a column title to sort, switches grid
            // selection off and clears the hidden matrix selection; SelectRow switches selection
            // back on at the next row press.
            if (pVal.ItemUID == Grid.Users && 
                pVal.EventType == BoEventTypes.et_CLICK && 
                pVal.BeforeAction &&
                pVal.Row == -1)
            {
                GridUser.SelectionMode = BoMatrixSelect.ms_None;
                using (Freeze())
                {
                    ClearMatrixSelection();
                }
                return;
            }

            // Enter (char 13) in the find box clicks the filter button, which reaches the filter
            // branch and calls Fill; BubbleEvent false keeps the key from the form's default
            // handling.
            if (pVal.IsKeyDown(EditText.Filter, EventState.BeforeAction) && pVal.CharPressed == 13)
            {
#pragma warning disable 618
                ButtonFilter.Click();
                pVal.BubbleEvent = false;
#pragma warning restore 618
            }
        }
        /// <summary>
        /// Focuses row 1 of the hidden matrix and clicks its first cell, passing 4096 as the second
        /// argument, so any earlier user selection there is replaced.
        /// </summary>
        private void ClearMatrixSelection()
        {
            MatrixUser.Columns[0].Focus(1);
            MatrixUser.InnerMatrix.Columns.Item(0).Cells.Item(1).Click(BoCellClickType.ct_Regular, 4096);
        }
        /// <summary>
        /// Builds the layout on request from the link, then also resizes the assignment matrix
        /// columns and hides the link. The flag is set first so closing the form saves the
        /// checkbox, which starts unticked because the configuration still has the view off.
        /// </summary>
        private void TryEnhancedView()
        {
            _isEnhancedVersion = true;
            using (Freeze())
            {
                InititiateForm();
                MatrixAssignment.AutoResizeColumns();
                StaticTexts[StaticText.TryEnhancedVersion].Visible = false;
            }
        }
        /// <summary>
        /// Order matters: DesignForm creates the combo box and datasources before they are set, and
        /// filter key 1 is stored before Fill reads it.
        /// </summary>
        private void InititiateForm()
        {
            DesignForm();
            ComboBoxFilter.SetValidValues(new UserFilterValidValuesController().GetFilterAsValidValues());
            UserDatasourceAlwaysUseThisView.ValueAsBoolean = ConfigurationController.GetConfiguration().Usability.EnhancedLicenseAdministation;
            ComboBoxFilter.ExpandType = BoExpandType.et_DescriptionOnly;
            UserDataSourceFilter.ValueAsInteger = 1;
            Fill();
        }
        /// <summary>
        /// The checkbox datasource exists only after DesignForm, so the setting is saved only when
        /// the enhanced layout was built.
        /// </summary>
        private void SetUseEnhancedView()
        {
            if (_isEnhancedVersion)
            {
                Config config = ConfigurationController.GetConfiguration();
                config.Usability.EnhancedLicenseAdministation = UserDatasourceAlwaysUseThisView.ValueAsBoolean;
                ConfigurationController.UpdateConfiguration(config);
            }
        }

        /// <summary>
        /// GetDataTableRowIndex maps the visible grid row to its table row, so the right UserId is
        /// read even after sorting; form "12" is opened with that id.
        /// </summary>
        private void NavigateToUser(B1ItemEvent pVal)
        {
            var userId = DataTableEnhancedUser.GetValueAsInteger(DataTable.EnhancedUser.Columns.UserId, GridUser.GetDataTableRowIndex(pVal.Row));
            Connection.SboApplication.OpenForm("12", userId);
        }

        /// <summary>
        /// Re-enables selection, which a title click may have switched off, marks the pressed row
        /// and focuses the matching hidden matrix row via RowId. Example: if sorting puts the user
        /// with RowId 2 first, pressing grid row 0 focuses matrix row 2.
        /// </summary>
        private void SelectRow(B1ItemEvent pVal)
        {
            GridUser.SelectionMode = BoMatrixSelect.ms_Auto;
            GridUser.Rows.SelectedRows.Add(pVal.Row);

            int matrixRow = DataTableEnhancedUser.GetValueAsInteger(DataTable.EnhancedUser.Columns.RowId, GridUser.GetDataTableRowIndex(pVal.Row));
            MatrixUser.Columns[0].Focus(matrixRow);
        }

        /// <summary>
        /// Example: with a client height of 450 and a button 20 high, the top is 425; the left edge
        /// leaves 20 pixels between the button and the outer form width.
        /// </summary>
        private void PlaceButtonBottomRight(B1Button button)
        {
            button.Top = (InnerForm.ClientHeight - 5 - button.Height);
            button.Left = (InnerForm.Width - button.Width - 20);
        }

        /// <summary>
        /// Same bottom margin of 5 as PlaceButtonBottomRight, 5 pixels from the left edge.
        /// </summary>
        private void PlaceButtonButtomLeft(B1Button button)
        {
            button.Left = 5;
            button.Top = (InnerForm.ClientHeight - 5 - button.Height);
        }
    }
}
