/*
 * Builds and runs an SAP Business One form that copies form settings from a source to a target for
 * chosen form types. The source is a folder or a user, and the target is a folder or a set of
 * ticked users. A menu event with the FormType UID calls OpenForm, which gets its layout from
 * DesignForm and then fills the user grid, the source-user combo and the form-type grid. It also
 * sets the default options to folder source and users target. Item events keep the SourceOption
 * and TargetOption user data sources in step with what the user touches, and toggle which controls
 * are enabled. Execute reads those data sources and the two data tables into lists for
 * FormSettingsManagerController.Execute.
 */
namespace MasterDataManager.FormSettingManager.View
{
   using System;
   using System.Collections.Generic;
   using FormSettingManager.Model;
   using MasterDataManager.FormSettingManager.Control;
   using MasterDataManager.LRF;
   using MasterDataManager.SharedMasterData.Control;
   using MasterDataManager.SharedMasterData.Model;
   using SAPbouiCOM;
   using SBO.QuariFen;
   using SBO.QuariFen.LRF;
   using SBO.QuariFen.Model;
   using SBO.UI;
   using SBO.UI.Dialogs;
   using SBO.UI.Events;
   using SBO.UI.FormItems;

   /// <summary>
   /// Form adapter whose handlers share state only through the form's user data sources and data
   /// tables, reached by the UID constants in the nested structs below.
   /// </summary>
   public class FormSettingsManagerForm : ModuleFormAdapter
   {
      public FormSettingsManagerForm(AddonData addonData)
         : base(addonData)
      {
         // Uses the same string that serves as the menu UID in EventMenu and as the key for the
         // saved XML layout in DesignForm.
         this.DefinedFormType = FormType;
      }

      public const string FormType = "BOY_81_FSM";

      /// <summary>
      /// Item UIDs must be unique within the form, because every lookup below goes through these
      /// strings.
      /// </summary>
      private struct Button
      {
         public const string TargetFolderSelect = "BOY_12";
         public const string SourceFolderSelect = "BOY_13";
         public const string Execute = "BOY_27";
      }

      private struct ComboBox
      {
         public const string SourceUser = "BOY_7";
      }

      private struct Datatable
      {
         /// <summary>
         /// The column UIDs double as grid column keys and as the ColUID reported by item events,
         /// which is how the select-all header click is recognised.
         /// </summary>
         public struct FormTypes
         {
            public const string Uid = "BOY_16";

            public struct Columns
            {
               public const string Select = "BOY_16a";
               public const string FormType = "BOY_16b";
               public const string FormDescription = "BOY_16c";
               public const string IncludeSidebar = "BOY_16d";
            }
         }

         public struct TargetUsers
         {
            public const string Uid = "BOY_17";

            public struct Columns
            {
               public const string Select = "BOY_17a";
               public const string Username = "BOY_17b";
               public const string UserId = "BOY_17c";
               public const string Name = "BOY_17d";
            }
         }
      }

      private struct EditText
      {
         public const string SourceFolder = "BOY_5";
         public const string TargetFolder = "BOY_6";
         /// <summary>
         /// This edit text is moved off-screen at Top -100 and only receives focus, so the focused
         /// control can be disabled by the enable/disable helpers.
         /// </summary>
         public const string DummyFocusItem = "BOY_23";
      }

      private struct Grid
      {
         public const string FormTypes = "BOY_14";
         public const string TargetUsers = "BOY_15";
      }

      private struct OptionButton
      {
         public const string SourceUser = "BOY_8";
         public const string SourceFolder = "BOY_9";
         public const string TargetUser = "BOY_10";
         public const string TargetFolder = "BOY_11";
      }

      private struct StaticText
      {
         public const string WhereToCopyFrom = "BOY_1";
         public const string WhereToCopyTo = "BOY_3";
         public const string LogOutWarning = "BOY_4";
      }

      /// <summary>
      /// SourceOption and TargetOption hold the integer value of a FormSettingSource or
      /// FormSettingTarget. Execute casts them back, so they must only ever hold values of those
      /// enums.
      /// </summary>
      private struct Userdatasource
      {
         public const string SourceOption = "BOY_18";
         public const string TargetOption = "BOY_19";
         public const string SourceFolder = "BOY_20";
         public const string TargetFolder = "BOY_21";
         public const string SourceUser = "BOY_22";
      }

      #region Initialize form
      /// <summary>
      /// The form is frozen during filling, and the finally block unfreezes it even when a step
      /// throws, such as GetCategoryName on an unknown category.
      /// </summary>
      private static void OpenForm()
      {
         var form = DesignForm();
         try
         {
            form.Freeze();
            form.AddEnviromentInformationToTitle();

            // Data rows are added on every open and are not part of the saved XML, because
            // DesignForm saves before any data is written.
            var targetUsersDataTable = form.DataTables[Datatable.TargetUsers.Uid];
            var comboValidValues = new Dictionary<string, string>();
            var usersInDb = UserController.GetUsers(true, true);

            // All rows are added in one call, then filled by index, so row i always holds
            // usersInDb[i].
            targetUsersDataTable.Rows.Add(usersInDb.Count);
            for (var i = 0; i < usersInDb.Count; i++)
            {
               var user = usersInDb[i];
               targetUsersDataTable.SetValue(Datatable.TargetUsers.Columns.UserId, i, user.Id);
               targetUsersDataTable.SetValue(Datatable.TargetUsers.Columns.Username, i, user.Username);
               targetUsersDataTable.SetValue(Datatable.TargetUsers.Columns.Name, i, user.Name);
               // Every target user starts unticked, and Execute collects only rows whose Select is
               // "Y".
               targetUsersDataTable.SetValue(Datatable.TargetUsers.Columns.Select, i, "N");
               // The combo value is the username and the description is the name. Dictionary.Add
               // throws on a duplicate username, which would stop the form from opening.
               comboValidValues.Add(user.Username, user.Name);
            }

            form.ComboBoxes[ComboBox.SourceUser].SetValidValues(comboValidValues);

            PopulateFormSettingFormTypes(form.DataTables[Datatable.FormTypes.Uid]);

            // The defaults here are matched by the two EnableDisable calls with the corresponding
            // option UIDs, so the enabled controls agree with the selected options from the start.
            form.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(FormSettingSource.Folder);
            form.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(FormSettingTarget.Users);

            EnableDisableSource(form, OptionButton.SourceFolder);
            EnableDisableTarget(form, OptionButton.TargetUser);

            // Formatting runs after the tables are filled, so AutoResizeColumns sizes the columns
            // to the loaded data.
            FormatFormTypes(form);
            FormatTargetUsers(form);
         }
         finally
         {
            form.UnFreeze();
         }
      }

      /// <summary>
      /// GetFromXml returns the saved layout when one exists. Only when it returns null is the form
      /// built item by item and then saved, so later opens skip this block.
      /// </summary>
      private static B1Form DesignForm()
      {
         var form = B1Form.GetFromXml(FormType);
         if (form == null)
         {
            form = new B1Form(Translation.FormSettingsManager, FormType, BoFormBorderStyle.fbs_Floating, 675, 600, false);

            // Lengths match their use: 254 for folder paths, 25 for a username (the same as the
            // Username column), and 1 for an option value.
            form.UserDatasources.Add(Userdatasource.SourceFolder, BoDataType.dt_SHORT_TEXT, 254);
            form.UserDatasources.Add(Userdatasource.SourceOption, BoDataType.dt_LONG_NUMBER, 1);
            form.UserDatasources.Add(Userdatasource.SourceUser, BoDataType.dt_SHORT_TEXT, 25);
            form.UserDatasources.Add(Userdatasource.TargetFolder, BoDataType.dt_SHORT_TEXT, 254);
            form.UserDatasources.Add(Userdatasource.TargetOption, BoDataType.dt_LONG_NUMBER, 1);

            var dtFormTypes = form.DataTables.Add(Datatable.FormTypes.Uid);
            dtFormTypes.Columns.Add(Datatable.FormTypes.Columns.Select, BoFieldsType.ft_AlphaNumeric, 1);
            dtFormTypes.Columns.Add(Datatable.FormTypes.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 100);
            dtFormTypes.Columns.Add(Datatable.FormTypes.Columns.FormDescription, BoFieldsType.ft_AlphaNumeric, 254);
            dtFormTypes.Columns.Add(Datatable.FormTypes.Columns.IncludeSidebar, BoFieldsType.ft_AlphaNumeric, 1);

            var dtTargetUser = form.DataTables.Add(Datatable.TargetUsers.Uid);
            dtTargetUser.Columns.Add(Datatable.TargetUsers.Columns.Select, BoFieldsType.ft_AlphaNumeric, 1);
            dtTargetUser.Columns.Add(Datatable.TargetUsers.Columns.Username, BoFieldsType.ft_AlphaNumeric, 25);
            dtTargetUser.Columns.Add(Datatable.TargetUsers.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
            // UserId is an integer column that is hidden in the grid, and Execute reads it to
            // build each User.
            dtTargetUser.Columns.Add(Datatable.TargetUsers.Columns.UserId, BoFieldsType.ft_Integer, 11);

            var staticText = form.StaticTexts.Add(StaticText.LogOutWarning, Translation.LogOutWarning, 600);
            staticText.ForeColorEx = System.Drawing.Color.Red;

            // The numbers 1 and 2 fill the placeholders in the two section headings, marking them
            // as steps one and two.
            var whereToCopyFrom = form.StaticTexts.Add(StaticText.WhereToCopyFrom, string.Format(Translation.WhereToCopyFrom, 1), 300);
            whereToCopyFrom.TextStyle = BoTextStyle.ts_BOLD;
            var whereToCopyTo = form.StaticTexts.Add(StaticText.WhereToCopyTo, string.Format(Translation.WhereToCopyTo, 2), 300);
            whereToCopyTo.TextStyle = BoTextStyle.ts_BOLD;

            var dummy = form.EditTexts.Add(EditText.DummyFocusItem, string.Empty);
            dummy.Top = -100;
            var txtSourceFolder = form.EditTexts.Add(EditText.SourceFolder, Translation.SourceFolder, Userdatasource.SourceFolder, 450);
            var txtTargetFolder = form.EditTexts.Add(EditText.TargetFolder, Translation.TargetFolder, Userdatasource.TargetFolder, 450);
            // The combo is bound to the SourceUser data source, so the chosen username is what
            // Execute reads as sourceUser.
            var cboSourceUser = form.ComboBoxes.Add(ComboBox.SourceUser, true, Userdatasource.SourceUser, 482);

            form.Buttons.Add(Button.SourceFolderSelect, "...", 30, 14);
            form.Buttons.Add(Button.TargetFolderSelect, "...", 30, 14);
            form.Buttons.AddOk(Button.Execute, Translation.Execute);
            form.Buttons.AddCancel();

            // The second option button names the first as its group, and both are bound to
            // SourceOption, so picking either writes its ValOn into that data source.
            var btnSourcefolder = form.OptionBtns.Add(OptionButton.SourceFolder, Translation.SourceOptionFolder, Userdatasource.SourceOption, string.Empty);
            btnSourcefolder.Width = 125;

            var btnSourceUser = form.OptionBtns.Add(OptionButton.SourceUser, Translation.SourceOptionUser, Userdatasource.SourceOption, OptionButton.SourceFolder);
            btnSourceUser.Width = 125;

            btnSourcefolder.ValOff = Guid.NewGuid().ToString();
            btnSourcefolder.ValOn = Guid.NewGuid().ToString();
            btnSourceUser.ValOff = Guid.NewGuid().ToString();
            btnSourceUser.ValOn = Guid.NewGuid().ToString();

            // ValOn is the enum value each button stands for, and ValOff is the other button's
            // value. For example, picking the user option stores (int)FormSettingSource.User in
            // SourceOption.
            btnSourcefolder.ValOff = Convert.ToInt32(FormSettingSource.User).ToString();
            btnSourcefolder.ValOn = Convert.ToInt32(FormSettingSource.Folder).ToString();

            btnSourceUser.ValOff = Convert.ToInt32(FormSettingSource.Folder).ToString();
            btnSourceUser.ValOn = Convert.ToInt32(FormSettingSource.User).ToString();

            // The variable btnTargetUser holds the TargetFolder option, whose ValOn is Folder, and
            // btnTargetFolder holds the TargetUser option. The layout below places txtTargetFolder
            // beside btnTargetUser accordingly.
            var btnTargetUser = form.OptionBtns.Add(OptionButton.TargetFolder, Translation.TargetOptionFolder, Userdatasource.TargetOption, string.Empty);
            btnTargetUser.Width = 125;

            var btnTargetFolder = form.OptionBtns.Add(OptionButton.TargetUser, Translation.TargetOptionUser, Userdatasource.TargetOption, OptionButton.TargetFolder);
            btnTargetFolder.Width = 125;

            btnTargetUser.ValOff = Guid.NewGuid().ToString();
            btnTargetUser.ValOn = Guid.NewGuid().ToString();
            btnTargetFolder.ValOff = Guid.NewGuid().ToString();
            btnTargetFolder.ValOn = Guid.NewGuid().ToString();

            btnTargetUser.ValOff = Convert.ToInt32(FormSettingTarget.Users).ToString();
            btnTargetUser.ValOn = Convert.ToInt32(FormSettingTarget.Folder).ToString();

            btnTargetFolder.ValOff = Convert.ToInt32(FormSettingTarget.Folder).ToString();
            btnTargetFolder.ValOn = Convert.ToInt32(FormSettingTarget.Users).ToString();

            // Each grid is bound to its data table, so checkbox edits land in the rows that
            // Execute scans. With ms_None, rows are not selected by clicking.
            var grdTypes = form.Grids.Add(Grid.FormTypes, dtFormTypes, 500, 230, BoMatrixSelect.ms_None);
            var grdUsers = form.Grids.Add(Grid.TargetUsers, dtTargetUser, 500, 170, BoMatrixSelect.ms_None);

            // Items are placed relative to each other, starting from the first heading at (5, 5),
            // so moving that heading shifts the whole source block.
            whereToCopyFrom.Move(5, 5);
            btnSourcefolder.PlaceBelow(whereToCopyFrom, 5);
            btnSourceUser.PlaceBelow(btnSourcefolder, 10);
            txtSourceFolder.PlaceRightTo(btnSourcefolder);
            form.Buttons[Button.SourceFolderSelect].PlaceRightTo(txtSourceFolder, 1);
            cboSourceUser.PlaceRightTo(btnSourceUser);
            grdTypes.PlaceBelow(cboSourceUser);

            // The target heading is offset 280 below the source heading, which leaves room for the
            // 230-high form-type grid.
            whereToCopyTo.PlaceBelow(whereToCopyFrom, 280);
            btnTargetUser.PlaceBelow(whereToCopyTo, 5);
            btnTargetFolder.PlaceBelow(btnTargetUser, 10);
            txtTargetFolder.PlaceRightTo(btnTargetUser);
            form.Buttons[Button.TargetFolderSelect].PlaceRightTo(txtTargetFolder, 1);
            grdUsers.PlaceRightTo(btnTargetFolder);

            staticText.PlaceBelow(Grid.TargetUsers);

            form.AddSupportForHebrewLanguage();
            // The save runs after every item exists, so the saved layout is complete. It holds no
            // data rows or valid values, and OpenForm adds those each time.
            form.SaveToXML();
         }
         return form;
      }

      /// <summary>
      /// Row i of the table receives the i-th form type in the order the controller returns them.
      /// The description reads "category &gt; name", for example "Financials &gt; " followed by the
      /// form type's name.
      /// </summary>
      private static void PopulateFormSettingFormTypes(B1DataTable dtFormTypes)
      {
         var controller = new FormTypeController();
         var formTypes = controller.GetFormTypes();

         dtFormTypes.Rows.Add(formTypes.Count);
         var i = 0;
         foreach (var formType in formTypes)
         {
            AddFormType(dtFormTypes, formType.FormType, string.Format("{0} > {1}", GetCategoryName(formType), formType.Name), i);
            i++;
         }
      }

      /// <summary>
      /// Only the listed categories map to a caption. Any other value throws ArgumentException,
      /// which aborts OpenForm after the finally block unfreezes the form.
      /// </summary>
      private static string GetCategoryName(FormSettingsFormType formType)
      {
         switch(formType.Category)
         {
            case FormTypeCategory.Administration: return Translation.Administration;
            case FormTypeCategory.Financials: return Translation.Financials;
            case FormTypeCategory.SalesOpportunities: return Translation.SalesOpportunities;
            case FormTypeCategory.SalesAr: return Translation.SalesAR;
            case FormTypeCategory.PurchasingAp: return Translation.PurchasingAp;
            case FormTypeCategory.BusinessPartners: return SboTranslation.BusinessPartner;
            case FormTypeCategory.Banking: return Translation.Banking;
            case FormTypeCategory.Inventory: return Translation.Inventory;
            case FormTypeCategory.Production: return Translation.Production;
            case FormTypeCategory.Mrp: return Translation.Mrp;
            case FormTypeCategory.Service: return Translation.Service;
            case FormTypeCategory.HumanResources: return Translation.HumanResources;
            case FormTypeCategory.Other: return SboTranslation.Other;
         }
         throw new ArgumentException("Unknown category", "formType");
      }

      /// <summary>
      /// Every form type starts ticked, with its sidebar settings included, so a folder source
      /// copies everything unless the user changes these boxes.
      /// </summary>
      private static void AddFormType(B1DataTable dtFormTypes, string formType, string name, int index)
      {
         dtFormTypes.SetValue(Datatable.FormTypes.Columns.Select, index, "Y");
         dtFormTypes.SetValue(Datatable.FormTypes.Columns.FormType, index, formType);
         dtFormTypes.SetValue(Datatable.FormTypes.Columns.FormDescription, index, name);
         dtFormTypes.SetValue(Datatable.FormTypes.Columns.IncludeSidebar, index, "Y");
      }

      /// <summary>
      /// The select column gets an empty header, the username and name columns get captions and
      /// sorting, and the UserId column is hidden but still read by Execute.
      /// </summary>
      private static void FormatTargetUsers(B1Form f)
      {
         var grd = f.Grids[Grid.TargetUsers];
         grd.CheckBoxColumns[Datatable.TargetUsers.Columns.Select].TitleObject.Caption = string.Empty;
         var usernameColumn = grd.EditTextColumns[Datatable.TargetUsers.Columns.Username];
         usernameColumn.SetInfo(false, 50, SboTranslation.Username);
         usernameColumn.TitleObject.Sortable = true;
         var nameColumn = grd.EditTextColumns[Datatable.TargetUsers.Columns.Name];
         nameColumn.SetInfo(false, 50, SboTranslation.Name);
         nameColumn.TitleObject.Sortable = true;
         grd.EditTextColumns[Datatable.TargetUsers.Columns.UserId].Visible = false;
         grd.AutoResizeColumns();
      }

      /// <summary>
      /// The form type and description columns are read-only, so only the two checkbox columns can
      /// ever be edited. EnableDisableSource allows that only when the source is a user.
      /// </summary>
      private static void FormatFormTypes(B1Form f)
      {
         var grd = f.Grids[Grid.FormTypes];
         grd.CheckBoxColumns[Datatable.FormTypes.Columns.Select].TitleObject.Caption = string.Empty;
         var formType = grd.EditTextColumns[Datatable.FormTypes.Columns.FormType];
         formType.Editable = false;
         formType.TitleObject.Caption = SboTranslation.Formtype;
         formType.TitleObject.Sortable = true;
         var description = grd.EditTextColumns[Datatable.FormTypes.Columns.FormDescription];
         description.TitleObject.Caption = SboTranslation.Description;
         description.Editable = false;
         description.TitleObject.Sortable = true;
         grd.CheckBoxColumns[Datatable.FormTypes.Columns.IncludeSidebar].TitleObject.Caption = Translation.IncludeUdfSidebarSettings;
         grd.AutoResizeColumns();
      }
      #endregion

      #region Handle Events
      public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
      {
         base.EventItem(pVal, eventForm);

         // Events of other forms pass through the base handler only.
         if (pVal.FormTypeEx == FormType)
         {
            // Item press
            if (pVal.IsItemPressed(Grid.FormTypes, Datatable.FormTypes.Columns.Select) && pVal.Row == -1)
            {
               // A press on row -1 is a click on the column header, and the whole column is then
               // handed to Module.HandleSelectAll.
               var item = eventForm.Grids[pVal.ItemUID];
               Module.HandleSelectAll(eventForm, pVal.ColUID, item.DataTable);
            }
            else if (pVal.IsItemPressed(Grid.TargetUsers, Datatable.TargetUsers.Columns.Select) && pVal.Row == -1)
            {
               var item = eventForm.Grids[pVal.ItemUID];
               Module.HandleSelectAll(eventForm, pVal.ColUID, item.DataTable);
            }
            else if (pVal.IsItemPressed(Grid.TargetUsers, Datatable.TargetUsers.Columns.Select))
            {
               // Ticking a single user implies a user target, so the target option switches to
               // Users without calling EnableDisableTarget.
               eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(FormSettingTarget.Users);
            }
            else if (pVal.IsItemPressed(Button.SourceFolderSelect))
            {
               // An empty result, such as from a cancelled dialog, leaves both the field and the
               // option unchanged.
               var folder = FolderBrowserDialog.ChooseFolder();
               if (!string.IsNullOrEmpty(folder))
               {
                  eventForm.EditTexts[EditText.SourceFolder].ValueAsString = folder;
                  eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(FormSettingSource.Folder);
               }
            }
            else if (pVal.IsItemPressed(Button.TargetFolderSelect))
            {
               var folder = FolderBrowserDialog.ChooseFolder();
               if (!string.IsNullOrEmpty(folder))
               {
                  eventForm.EditTexts[EditText.TargetFolder].ValueAsString = folder;
                  eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(FormSettingTarget.Folder);
               }
            }

            // This second chain runs after the else-if chain above, so each of its checks returns
            // to keep one event from triggering several of the actions below.
            if (pVal.IsComboSelect(ComboBox.SourceUser))
            {
               eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(FormSettingSource.User);
               return;
            }
            // Pressing Execute runs the copy at once, with no confirmation step in this handler.
            if (pVal.IsItemPressed(Button.Execute))
            {
               Execute(eventForm);
               return;
            }
            if (pVal.IsItemPressed(OptionButton.SourceFolder))
            {
               // Toggle enable on buttons and fields
               EnableDisableSource(eventForm, pVal.ItemUID);
               return;
            }
            if (pVal.IsItemPressed(OptionButton.SourceUser))
            {
               // Toggle enable on buttons and fields
               EnableDisableSource(eventForm, pVal.ItemUID);
               return;
            }
            if (pVal.IsItemPressed(OptionButton.TargetFolder))
            {
               // Toggle enable on buttons and fields
               EnableDisableTarget(eventForm, pVal.ItemUID);
               return;
            }
            if (pVal.IsItemPressed(OptionButton.TargetUser))
            {
               // Toggle enable on buttons and fields
               EnableDisableTarget(eventForm, pVal.ItemUID);
            }
         }
      }

      /// <summary>
      /// A folder source enables the folder field and its button and locks the form-type
      /// checkboxes. Any other trigger UID is treated as a user source, which enables the combo and
      /// the checkboxes instead.
      /// </summary>
      private static void EnableDisableSource(B1Form eventForm, string triggerItem)
      {
         // Focus moves to the off-screen item first, so a control that currently has focus can
         // still be disabled.
         eventForm.EditTexts[EditText.DummyFocusItem].Focus();
         if (triggerItem == OptionButton.SourceFolder)
         {
            eventForm.EditTexts[EditText.SourceFolder].Enabled = true;
            eventForm.Buttons[Button.SourceFolderSelect].Enabled = true;
            eventForm.ComboBoxes[ComboBox.SourceUser].Enabled = false;
            eventForm.Grids[Grid.FormTypes].Columns[Datatable.FormTypes.Columns.Select].Editable = false;
            eventForm.Grids[Grid.FormTypes].Columns[Datatable.FormTypes.Columns.IncludeSidebar].Editable = false;
         }
         else
         {
            eventForm.EditTexts[EditText.SourceFolder].Enabled = false;
            eventForm.Buttons[Button.SourceFolderSelect].Enabled = false;
            eventForm.ComboBoxes[ComboBox.SourceUser].Enabled = true;
            eventForm.Grids[Grid.FormTypes].Columns[Datatable.FormTypes.Columns.Select].Editable = true;
            eventForm.Grids[Grid.FormTypes].Columns[Datatable.FormTypes.Columns.IncludeSidebar].Editable = true;
         }
         // Update redraws the form so the new enabled and editable states show at once.
         eventForm.Update();
      }

      /// <summary>
      /// Mirrors EnableDisableSource: a folder target enables the folder field and locks the user
      /// checkboxes, and any other trigger unlocks them.
      /// </summary>
      private static void EnableDisableTarget(B1Form eventForm, string triggerItem)
      {
         eventForm.EditTexts[EditText.DummyFocusItem].Focus();
         if (triggerItem == OptionButton.TargetFolder)
         {
            eventForm.EditTexts[EditText.TargetFolder].Enabled = true;
            eventForm.Buttons[Button.TargetFolderSelect].Enabled = true;
            eventForm.Grids[Grid.TargetUsers].Columns[Datatable.TargetUsers.Columns.Select].Editable = false;
         }
         else
         {
            eventForm.EditTexts[EditText.TargetFolder].Enabled = false;
            eventForm.Buttons[Button.TargetFolderSelect].Enabled = false;
            eventForm.Grids[Grid.TargetUsers].Columns[Datatable.TargetUsers.Columns.Select].Editable = true;
         }
         eventForm.Update();
      }

      /// <summary>
      /// The form opens on the before-action of the menu whose UID equals FormType.
      /// </summary>
      public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
      {
         base.EventMenu(pVal, eventForm);

         var menuUid = pVal.MenuUID;
         if (menuUid == FormType && pVal.BeforeAction)
         {
            OpenForm();
         }
      }
      #endregion

      #region Execute
      private static void Execute(B1Form eventForm)
      {
         // The casts rely on the option data sources holding enum integers, which the option
         // buttons' ValOn values and the handlers above ensure.
         var source = (FormSettingSource)eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger;
         var target = (FormSettingTarget)eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger;
         var sourceFolder = eventForm.UserDatasources[Userdatasource.SourceFolder].ValueAsString;
         var sourceUser = eventForm.UserDatasources[Userdatasource.SourceUser].ValueAsString;
         var targetFolder = eventForm.UserDatasources[Userdatasource.TargetFolder].ValueAsString;

         var users = new List<User>();
         var targetUsersDataTable = eventForm.DataTables[Datatable.TargetUsers.Uid];
         // Only ticked users are collected, and their id, username and name are copied from the
         // hidden and visible columns of the same row.
         for (var i = 0; i < targetUsersDataTable.Rows.Count; i++)
         {
            if (targetUsersDataTable.GetValueAsString(Datatable.TargetUsers.Columns.Select, i) == "Y")
            {
               var id = targetUsersDataTable.GetValueAsInteger(Datatable.TargetUsers.Columns.UserId, i);
               var username = targetUsersDataTable.GetValueAsString(Datatable.TargetUsers.Columns.Username, i);
               var name = targetUsersDataTable.GetValueAsString(Datatable.TargetUsers.Columns.Name, i);
               users.Add(new User(id, username, name));
            }
         }

         var formTypes = new List<string>();
         var dataTable = eventForm.DataTables[Datatable.FormTypes.Uid];
         // Each ticked form type is added once. When its sidebar box is ticked, a second entry
         // prefixed with "-" is added, so form type "139" yields "139" and "-139".
         for (var i = 0; i < dataTable.Rows.Count; i++)
         {
            var isIncluded = dataTable.GetValueAsString(Datatable.FormTypes.Columns.Select, i) == "Y";
            if (isIncluded)
            {
               var formType = dataTable.GetValueAsString(Datatable.FormTypes.Columns.FormType, i);
               if (!formTypes.Contains(formType))
               {
                  formTypes.Add(formType);
                  if (dataTable.GetValueAsString(Datatable.FormTypes.Columns.IncludeSidebar, i) == "Y")
                  {
                     var sidebarFormtype = "-" + formType;
                     if (!formTypes.Contains(sidebarFormtype))
                     {
                        formTypes.Add(sidebarFormtype);
                     }
                  }
               }
            }
         }

         // The lists and strings are passed exactly as read, with no check here for empty folders,
         // an unselected user or empty lists.
         FormSettingsManagerController.Execute(source, target, sourceFolder, sourceUser, targetFolder, users, formTypes);
      }
      #endregion

      #region Handle Help
      /// <summary>
      /// The base handler runs first, and then the topic id is set so help opens the form settings
      /// manager topic.
      /// </summary>
      public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
      {
         base.ShowHelp(eventForm, e);
         e.TopicId = "FormSettingsManager";
      }
      #endregion
   }
}
