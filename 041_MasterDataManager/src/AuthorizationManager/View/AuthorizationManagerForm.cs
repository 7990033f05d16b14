/*
 * Builds and runs a SAP Business One form on which a superuser copies authorizations from an XML
 * file or an existing user to an XML file or to users ticked in a grid. EventMenu opens the form
 * through OpenForm, which takes the layout from DesignForm (built once, saved as XML, reloaded
 * afterwards), fills the user grid and source combo, sets defaults and then applies the matching
 * enabled state. Item events keep the SourceOption and TargetOption user datasources in step with
 * whatever control the user last touched. Execute reads those datasources and the ticked grid rows
 * and hands everything to AuthorizationManagerController.Execute. The nested structs hold the item
 * UIDs that both the design code and the event handlers rely on.
 */
using System;
using System.Collections.Generic;
using MasterDataManager.AuthorizationManager.Control;
using MasterDataManager.AuthorizationManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
namespace MasterDataManager.AuthorizationManager.View
{
	public class AuthorizationManagerForm:ModuleFormAdapter
	{
		/// <summary>
		/// Serves as the form type, as the menu UID checked in EventMenu and as the key of the
		/// cached form XML in DesignForm.
		/// </summary>
		public const string FormType = "BOY_81_AM";
		public AuthorizationManagerForm(AddonData addonData):base(addonData) {
            DefinedFormType = FormType;
        }
		/// <summary>
		/// Every branch runs only for this form type; the base handler runs first for every event.
		/// </summary>
		public override void EventItem(SBO.UI.Events.B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType) {
                // Row -1 is the column header, so a click on the Select header ticks or unticks
                // all rows through the module helper.
                if (pVal.IsItemPressed(Grid.TargetUsers, Datatable.TargetUsers.Columns.Select) && pVal.Row == -1) {
                    B1Grid grid = eventForm.Grids[pVal.ItemUID];
                    Module.HandleSelectAll(eventForm, pVal.ColUID, grid.DataTable);
                } else if (pVal.IsItemPressed(Grid.TargetUsers, Datatable.TargetUsers.Columns.Select)) {
                    // Ticking a single user row implies copying to users, so the target option
                    // switches to Users without the user picking it.
                    eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(AuthorizationTarget.Users);
                } else if (pVal.IsItemPressed(Button.SourceFileSelect)) {
                    // An empty result means the dialog was cancelled, and then neither the path
                    // nor the source option is changed.
                    string fileName = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                    if (!string.IsNullOrEmpty(fileName)) {
                        eventForm.EditTexts[EditText.SourceFile].ValueAsString = fileName;
                        eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(AuthorizationSource.File);
                    }
                } else if (pVal.IsItemPressed(Button.TargetFolderSelect)) {
                    // Uses the save dialog so a file that does not exist yet can be named; the
                    // target option switches to File only when a name was returned.
                    string fileName = SBO.UI.Dialogs.SaveFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                    if (!string.IsNullOrEmpty(fileName)) {
                        eventForm.EditTexts[EditText.TargetFile].ValueAsString = fileName;
                        eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(AuthorizationTarget.File);
                    }
                } else if(pVal.IsComboSelect(ComboBox.SourceUser)) {
                        // Picking a source user implies the User source, so the option is switched
                        // to match.
                        eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(AuthorizationSource.User);
                } else if (pVal.IsItemPressed(Button.Execute)) {
                    Execute(eventForm);
                } else if(pVal.IsItemPressed(OptionButton.SourceFile)) {
					// The pressed button's UID tells EnableDisableSource which controls to enable.
					EnableDisableSource(eventForm, pVal.ItemUID);
                } else if (pVal.IsItemPressed(OptionButton.SourceUser)) {
                    EnableDisableSource(eventForm, pVal.ItemUID);
                } else if (pVal.IsItemPressed(OptionButton.TargetFile)) {
                    EnableDisableTarget(eventForm, pVal.ItemUID);
                } else if (pVal.IsItemPressed(OptionButton.TargetUser)) {
                    EnableDisableTarget(eventForm, pVal.ItemUID);
                }
            }
		}

		/// <summary>
		/// Reads every setting from user datasources rather than from the items, since each item is
		/// bound to one of them in DesignForm.
		/// </summary>
		private static void Execute(B1Form eventForm) {
			// The option datasources hold the enum's integer value, because DesignForm set each
			// option button's ValOn to that value, so a plain cast recovers the enum.
			var source = (AuthorizationSource)eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger;
			var target = (AuthorizationTarget)eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger;
			// Only the exact value "Y" counts as ticked; any other value, empty included, gives
			// false.
			var includeSystemAuthorization = eventForm.UserDatasources[Userdatasource.IncludeSystemAuthorization].ValueAsString == "Y";
			var includeUserAuthorization = eventForm.UserDatasources[Userdatasource.IncludeUserAuthorization].ValueAsString == "Y";
			var sourceFile = eventForm.UserDatasources[Userdatasource.SourceFile].ValueAsString;
			var sourceUser = eventForm.UserDatasources[Userdatasource.SourceUser].ValueAsString;
			var targetFile = eventForm.UserDatasources[Userdatasource.TargetFile].ValueAsString;

		    var targetUsers = new List<string>();
            var targetUserDatatable = eventForm.DataTables[Datatable.TargetUsers.Uid];
            // Walks all rows and keeps the username of each ticked row; with three rows ticked on
            // rows 0 and 2 the list holds two usernames. With nothing ticked the list stays empty
            // and is passed on as is.
            for (var i = 0; i < targetUserDatatable.Rows.Count; i++) {
                if(targetUserDatatable.GetValueAsString(Datatable.TargetUsers.Columns.Select, i) == "Y") {
                    targetUsers.Add(targetUserDatatable.GetValueAsString(Datatable.TargetUsers.Columns.Username, i));
                }
            }

			// All values are passed whatever options are chosen, including paths and users that
			// belong to the unchosen option.
			AuthorizationManagerController.Execute(source,target,includeSystemAuthorization,includeUserAuthorization,sourceFile,sourceUser,targetFile,targetUsers);
		}

		public override void EventMenu(SBO.UI.Events.B1MenuEvent pVal, B1Form eventForm) {
			base.EventMenu(pVal, eventForm);

            var menuItem = pVal.MenuUID;
            //No nead to switch menucommand as there is only one command "OPEN_FORM".
            if (menuItem == FormType && pVal.BeforeAction) {
                // A non-superuser gets a status bar error and the form is not opened.
                if (!UserInformation.CurrentUser.IsSuperUser) {
                    Notification.StatusbarError(Translation.OnlySuperUsersAreAbleToUseThisTool);
                    return;
                }

                OpenForm();
            }
		}

		private static void OpenForm() {
			//Expensive operation - If the designed xml has already been generated it will be loaded.
			var form = DesignForm();
		    // Freezing stops redraws while rows and values are filled; the finally block unfreezes
		    // the form even if loading users throws.
		    try {
				form.Freeze();
                form.AddEnviromentInformationToTitle();

		        var datatable = form.DataTables[Datatable.TargetUsers.Uid];

                //The dictionarry will contain <DatabaseUserName,Name> so we can translate UserNames to Names to showon the form.
                var namesMappedFromUsername = new Dictionary<string, string>();
                // The user list fills both the target grid and the source combo, so both show the
                // same users.
                List<User> allUsers = UserController.GetUsers(false, false);

                // All rows are added in one call, then filled by index 0 to Count - 1.
                datatable.Rows.Add(allUsers.Count);
                for (var i = 0; i < allUsers.Count; i++) {
                    datatable.SetValue(Datatable.TargetUsers.Columns.UserId,i,allUsers[i].Id);
                    datatable.SetValue(Datatable.TargetUsers.Columns.Username, i, allUsers[i].Username);
                    datatable.SetValue(Datatable.TargetUsers.Columns.Name, i, allUsers[i].Name);
                    // Every user starts unticked, so nothing is copied to a user until it is
                    // ticked.
                    datatable.SetValue(Datatable.TargetUsers.Columns.Select, i, "N");
                    // Dictionary.Add throws on a repeated username, which would end the loading;
                    // the finally block still unfreezes the form.
                    namesMappedFromUsername.Add(allUsers[i].Username,allUsers[i].Name);
                }

		        //Populate the source user combobox with all users mapped with the users name.
		        form.ComboBoxes[ComboBox.SourceUser].SetValidValues(namesMappedFromUsername);

                //Initialize values typically when showing the form.
                form.UserDatasources[Userdatasource.IncludeSystemAuthorization].ValueAsString = "Y";
		        // Both include flags default to ticked.
		        form.UserDatasources[Userdatasource.IncludeUserAuthorization].ValueAsString = "Y";
		        // The defaults here must match the option buttons passed to EnableDisableSource
		        // and EnableDisableTarget below, otherwise the enabled controls would not fit the
		        // selected options.
		        form.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(AuthorizationSource.File);
		        form.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(AuthorizationTarget.Users);

                //The below operations might change the usability, typically if data already has been loaded.
                EnableDisableSource(form, OptionButton.SourceFile);
                EnableDisableTarget(form, OptionButton.TargetUser);
		        // Runs after the rows are loaded so AutoResizeColumns can size the columns to the
		        // data.
		        FormatTargetUsers(form);

            } finally {
				form.UnFreeze();
			}
		}

		/// <summary>
		/// Returns the cached form when GetFromXml finds its XML; otherwise builds every item, the
		/// datasources and the datatable, and saves the result so later calls load it instead.
		/// </summary>
		private static B1Form DesignForm() {
            //Due to complications in regards of initializing and disposing formss the Initializeform event triggers, 
            //we need an xml cache in order to use the form from an add-on object.
            //The xml file has a prefix which is the unique formType (like 15 for an Orderform).
            var form = B1Form.GetFromXml(FormType);

            //Form has not been designed yet
            if (form == null) {
                // A fixed 575 by 415 sizable form; the layout below is positioned inside that
                // space.
                form = new B1Form(Translation.FormAuthorizationManagerTitle, FormType, BoFormBorderStyle.fbs_Sizable, 575, 415, false);

                // Path datasources allow 254 characters, the source user 25, matching the Username
                // column.
                form.UserDatasources.Add(Userdatasource.SourceFile, BoDataType.dt_SHORT_TEXT, 254);
                // The option datasources store the integer value of AuthorizationSource or
                // AuthorizationTarget set by the option buttons.
                form.UserDatasources.Add(Userdatasource.SourceOption, BoDataType.dt_LONG_NUMBER, 1);
                form.UserDatasources.Add(Userdatasource.SourceUser, BoDataType.dt_SHORT_TEXT, 25);
                form.UserDatasources.Add(Userdatasource.TargetFile, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.TargetOption, BoDataType.dt_LONG_NUMBER, 1);
                // The include flags are one character long, holding "Y" or another value that
                // Execute reads as false.
                form.UserDatasources.Add(Userdatasource.IncludeSystemAuthorization, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.IncludeUserAuthorization, BoDataType.dt_SHORT_TEXT, 1);

                var datatable = form.DataTables.Add(Datatable.TargetUsers.Uid);
                // Select is one character for the Y/N value that the grid shows as a checkbox
                // column in FormatTargetUsers.
                datatable.Columns.Add(Datatable.TargetUsers.Columns.Select, BoFieldsType.ft_AlphaNumeric, 1);
                datatable.Columns.Add(Datatable.TargetUsers.Columns.Username, BoFieldsType.ft_AlphaNumeric, 25);
                datatable.Columns.Add(Datatable.TargetUsers.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
                // UserId is stored but hidden in FormatTargetUsers; Execute uses only Select and
                // Username.
                datatable.Columns.Add(Datatable.TargetUsers.Columns.UserId, BoFieldsType.ft_Integer, 11);

                // The format argument numbers this label as step 1; the target label below becomes
                // step 2.
                var lblSourceOption = form.StaticTexts.Add(StaticText.WhereToCopyFrom, string.Format(Translation.WhereToCopyFrom,"1"), 300);
                lblSourceOption.TextStyle = BoTextStyle.ts_BOLD;

                var lblTargetOption = form.StaticTexts.Add(StaticText.WhereToCopyTo, string.Format(Translation.WhereToCopyTo, "2"), 300);
                lblTargetOption.TextStyle = BoTextStyle.ts_BOLD;
                
                form.EditTexts.Add(EditText.DummyFocusItem,string.Empty).Top = -100;

                var txtSourceFilePath = form.EditTexts.Add(EditText.SourceFile, Translation.SourceFile, Userdatasource.SourceFile, 350);
                var txtTargetFilePath = form.EditTexts.Add(EditText.TargetFile, Translation.TargetFile, Userdatasource.TargetFile, 350);

                // The combo is bound to the SourceUser datasource; its valid values are filled
                // each time in OpenForm, not stored in the design.
                var cboSourceUsers = form.ComboBoxes.Add(ComboBox.SourceUser, true, Userdatasource.SourceUser, 382);

                B1CheckBox chkSystemCreation = form.CheckBoxes.Add(Checkbox.IncludeSystemAuthorization, Translation.IncludeSystemAuthorization, Userdatasource.IncludeSystemAuthorization, 300);
                B1CheckBox chkUserCreated = form.CheckBoxes.Add(Checkbox.IncludeUserAuthorization, Translation.IncludeUserAuthorization, Userdatasource.IncludeUserAuthorization,300);

                B1Button btnSourceFileSelect = form.Buttons.Add(Button.SourceFileSelect, "...", 30, 14);
                B1Button btnTargetFolderSelect = form.Buttons.Add(Button.TargetFolderSelect, "...", 30, 14);
                // The OK button carries the Execute UID, so pressing it reaches Execute through
                // EventItem.
                form.Buttons.AddOk(Button.Execute, Translation.Execute);
                form.Buttons.AddCancel();

                //Make sure that AuthorizationSource and AuthorizationTarget options matches the 
                //Ok and Cancel confitions for the OptionButtons.
                B1OptionBtn optSource = form.OptionBtns.Add(OptionButton.SourceFile, Translation.SourceOptionFile, Userdatasource.SourceOption, string.Empty);
                optSource.Width = 125;

                // Passing the file option's UID groups both buttons on the SourceOption
                // datasource, so only one of them can be on.
                B1OptionBtn optSourceUsers = form.OptionBtns.Add(OptionButton.SourceUser, Translation.SourceOptionUser, Userdatasource.SourceOption, OptionButton.SourceFile);
                optSourceUsers.Width = 125;

                optSource.ValOff = Guid.NewGuid().ToString();
                optSource.ValOn = Guid.NewGuid().ToString();
                optSourceUsers.ValOff = Guid.NewGuid().ToString();
                optSourceUsers.ValOn = Guid.NewGuid().ToString();

                // The values set here replace the ones above. Each button's ValOn is the integer
                // of the option it stands for, so turning it on writes that integer into
                // SourceOption.
                optSource.ValOff = Convert.ToInt32(AuthorizationSource.User).ToString();
                optSource.ValOn = Convert.ToInt32(AuthorizationSource.File).ToString();
                optSourceUsers.ValOff = Convert.ToInt32(AuthorizationSource.File).ToString();
                optSourceUsers.ValOn = Convert.ToInt32(AuthorizationSource.User).ToString();

                //Make sure that AuthorizationSource and AuthorizationTarget options matches the 
                //Ok and Cancel confitions for the OptionButtons.
                B1OptionBtn optTarget = form.OptionBtns.Add(OptionButton.TargetFile, Translation.TargetOptionFile, Userdatasource.TargetOption, string.Empty);
                optTarget.Width = 125;

                // Grouped with the target file option on TargetOption, as for the source pair.
                B1OptionBtn optTargetUsers = form.OptionBtns.Add(OptionButton.TargetUser, Translation.TargetOptionUser, Userdatasource.TargetOption, OptionButton.TargetFile);
                optTargetUsers.Width = 125;

                optTarget.ValOff = Guid.NewGuid().ToString();
                optTarget.ValOn = Guid.NewGuid().ToString();
                optTargetUsers.ValOff = Guid.NewGuid().ToString();
                optTargetUsers.ValOn = Guid.NewGuid().ToString();

                // Same mapping for the target pair: TargetFile writes File's integer and
                // TargetUser writes Users'.
                optTarget.ValOff = Convert.ToInt32(AuthorizationTarget.Users).ToString();
                optTarget.ValOn = Convert.ToInt32(AuthorizationTarget.File).ToString();
                optTargetUsers.ValOff = Convert.ToInt32(AuthorizationTarget.File).ToString();
                optTargetUsers.ValOn = Convert.ToInt32(AuthorizationTarget.Users).ToString();
                
                // ms_None turns off row selection, so the Select checkbox column is the only way
                // to choose users.
                B1Grid gridTargetUsers = form.Grids.Add(Grid.TargetUsers, datatable, 400, 200, BoMatrixSelect.ms_None);

				//B1 align
				lblSourceOption.Move(5, 5);
                optSource.PlaceBelow(lblSourceOption, 5);
                optSourceUsers.PlaceBelow(optSource, 10);
                txtSourceFilePath.PlaceRightTo(optSource);
                btnSourceFileSelect.PlaceRightTo(txtSourceFilePath, 1);
                cboSourceUsers.PlaceRightTo(optSourceUsers);
                chkSystemCreation.PlaceBelow(cboSourceUsers);
                chkUserCreated.PlaceBelow(chkSystemCreation);

                // The 85 offset leaves room for the source block above the target label.
                lblTargetOption.PlaceBelow(lblSourceOption, 85);
                optTarget.PlaceBelow(lblTargetOption, 5);
                optTargetUsers.PlaceBelow(optTarget, 10);
                txtTargetFilePath.PlaceRightTo(optTarget);
                btnTargetFolderSelect.PlaceRightTo(txtTargetFilePath, 1);
                gridTargetUsers.PlaceRightTo(optTargetUsers);

                //Enable hebrew lanuage support if the form is being used with hebrew language.
                form.AddSupportForHebrewLanguage();

                // Saving the XML makes the next GetFromXml return the form, so this design block
                // runs only while no cached XML exists.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Works on the grid after data is loaded: clears the Select header, titles and makes
        /// sortable the username and name columns, hides UserId and resizes.
        /// </summary>
        private static void FormatTargetUsers(B1Form f) {
            var grid = f.Grids[Grid.TargetUsers];
            
            //Translate the column-header from "Selected" to empty - since it should be obvious what checkboxes in 
            //the checkboxcolumn means. (The translation should will first translate to 'Selected' which is not wanted).
            grid.CheckBoxColumns[Datatable.TargetUsers.Columns.Select].TitleObject.Caption = string.Empty; 

            var columnUsername = grid.EditTextColumns[Datatable.TargetUsers.Columns.Username];
            // Titles come from the SAP translation set, not the add-on's own translations.
            columnUsername.SetInfo(false, 50, SboTranslation.Username); //Use Sap translation for the column Username.
            columnUsername.TitleObject.Sortable = true;

            var columnName = grid.EditTextColumns[Datatable.TargetUsers.Columns.Name];
            columnName.SetInfo(false, 50, SboTranslation.Name); //Use Sap translation for the column Name.
            columnName.TitleObject.Sortable = true;

            //Hide column with UserId.
            grid.EditTextColumns[Datatable.TargetUsers.Columns.UserId].Visible = false;
            
            grid.AutoResizeColumns();

        }

        /// <summary>
        /// Any trigger other than the source file option is treated as the user option, switching
        /// which control set is enabled.
        /// </summary>
        private static void EnableDisableSource(B1Form eventForm, string triggerItem) {
            //Initiale the focus so no editbox get the focus.
			eventForm.EditTexts[EditText.DummyFocusItem].Focus(); 

            // Moving focus first means none of the edit texts being disabled below still holds
            // focus.
            if (triggerItem == OptionButton.SourceFile) { //Enable sourcefile textbox and file button.
                eventForm.EditTexts[EditText.SourceFile].Enabled = true;
                eventForm.Buttons[Button.SourceFileSelect].Enabled = true;
                eventForm.ComboBoxes[ComboBox.SourceUser].Enabled = false;
                // The include checkboxes are enabled only for the user source; with the file
                // source they are disabled but their values are still sent by Execute.
                eventForm.CheckBoxes[Checkbox.IncludeSystemAuthorization].Enabled = false;
                eventForm.CheckBoxes[Checkbox.IncludeUserAuthorization].Enabled = false;
            } else {
                eventForm.EditTexts[EditText.SourceFile].Enabled = false;
                eventForm.Buttons[Button.SourceFileSelect].Enabled = false;
                eventForm.ComboBoxes[ComboBox.SourceUser].Enabled = true;
                eventForm.CheckBoxes[Checkbox.IncludeSystemAuthorization].Enabled = true;
                eventForm.CheckBoxes[Checkbox.IncludeUserAuthorization].Enabled = true;
            }
            // Update redraws the form so the enabled states show at once.
            eventForm.Update();
        }

        private static void EnableDisableTarget(B1Form eventForm, string triggerItem) {
            //Initiale the focus so no editbox get the focus.
            eventForm.EditTexts[EditText.DummyFocusItem].Focus(); 

            // Any trigger other than the target file option is treated as the user option.
            if (triggerItem == OptionButton.TargetFile) {
                eventForm.EditTexts[EditText.TargetFile].Enabled = true;
                eventForm.Buttons[Button.TargetFolderSelect].Enabled = true;
                // With a file target the Select column is locked, but ticks already made stay in
                // the datatable and Execute still collects them.
                eventForm.Grids[Grid.TargetUsers].Columns[Datatable.TargetUsers.Columns.Select].Editable = false;
            } else {
                eventForm.EditTexts[EditText.TargetFile].Enabled = false;
                eventForm.Buttons[Button.TargetFolderSelect].Enabled = false;
                eventForm.Grids[Grid.TargetUsers].Columns[Datatable.TargetUsers.Columns.Select].Editable = true;
            }
            eventForm.Update();
        }
		
        /// <summary>
        /// Keeps the base help handling and then points the help topic at this tool.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e) {
            base.ShowHelp(eventForm, e);
            e.TopicId = "AuthorizationManager";
        }

        /// <summary>
        /// Groups the datatable UID with its column UIDs, used by the design code, the grid
        /// formatting and the row reads in Execute.
        /// </summary>
        private struct Datatable {
            public struct TargetUsers {
                public const string Uid = "BOY_17";

                public struct Columns {
                    /// <summary>
                    /// Type: Ft_alphaNumeric
                    /// </summary>
                    public const string Select = "BOY_17a";
                    /// <summary>
                    /// Type: Ft_alphaNumeric
                    /// </summary>
                    public const string Username = "BOY_17b";
                    /// <summary>
                    /// Type: Ft_Integer
                    /// </summary>
                    public const string UserId = "BOY_17c";
                    /// <summary>
                    /// Type: Ft_alphaNumeric
                    /// </summary>
                    public const string Name = "BOY_17d";
                }
            }
        }

        /// <summary>
        /// UID of the source user combo.
        /// </summary>
        private struct ComboBox{
            
            public const string SourceUser = "BOY_7";
        }

        /// <summary>
        /// UID of the grid showing the target users datatable.
        /// </summary>
        private struct Grid {
            public const string TargetUsers= "BOY_15";
        }

        /// <summary>
        /// UIDs of the bold step labels above the source and target blocks.
        /// </summary>
        private struct StaticText{
            public const string WhereToCopyFrom = "BOY_1";
            public const string WhereToCopyTo = "BOY_3";
        }

        private struct Button {
            /// <summary>
            /// Type: Button
            /// </summary>
            public const string TargetFolderSelect = "BOY_12";
            /// <summary>
            /// Type: Button
            /// </summary>
            public const string SourceFileSelect = "BOY_13";
            /// <summary>
            /// Type: Button
            /// </summary>
            public const string Execute = "BOY_27";
        }

        private struct EditText {
            /// <summary>
            /// Type: EditText
            /// </summary>
            public const string SourceFile = "BOY_5";
            /// <summary>
            /// Type: EditText
            /// </summary>
            public const string TargetFile = "BOY_6";
            /// <summary>
            /// A dummy edit text placed outside the visible form area, used to take the focus
            /// so that no other edit text keeps it.
            /// </summary>
            public const string DummyFocusItem = "BOY_32";
        }

        /// <summary>
        /// Type: Option button
        /// </summary>
        private struct OptionButton {
            /// <summary>
            /// The two source buttons share SourceOption and the two target buttons share
            /// TargetOption.
            /// </summary>
            public const string SourceUser = "BOY_8";
            public const string SourceFile = "BOY_9";
            public const string TargetUser = "BOY_10";
            public const string TargetFile = "BOY_11";
        }

        /// <summary>
        /// SourceFile, TargetFile and SourceUser are bound to the matching edit texts and combo, so
        /// Execute reads typed or chosen values from here.
        /// </summary>
        private struct Userdatasource{
            public const string SourceOption = "BOY_18";
            public const string TargetOption = "BOY_19";
            public const string SourceFile = "BOY_20";
            public const string TargetFile = "BOY_21";
            public const string SourceUser = "BOY_22";
            public const string IncludeSystemAuthorization = "BOY_30";
            public const string IncludeUserAuthorization = "BOY_31";
        }

        /// <summary>
        /// Checkbox UIDs, each bound to the include flag datasource of the same name.
        /// </summary>
        private struct Checkbox {
            /// <summary>
            /// Bool
            /// </summary>
            public const string IncludeSystemAuthorization = "BOY_28";
            /// <summary>
            /// Bool
            /// </summary>
            public const string IncludeUserAuthorization = "BOY_29";
        }
    }
}
