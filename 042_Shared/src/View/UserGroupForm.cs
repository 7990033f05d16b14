/*
 * Maintains user group records: a header with Code and Name in @BOY_B1UP_USERGROUP and one line
 * per member user in @BOY_B1UP_USERGROUPL, edited through a matrix whose combo column lists user
 * codes. OpenForm builds or reloads the layout and fills that combo, and the handlers' own
 * branches act only on forms of FormType. Item events add and remove lines, validate before item
 * "1" acts in add or update mode, refresh UserGroupController and the add-on event filter after it
 * succeeds, and route import and export. Menu and data-load events confirm removal, focus the code
 * field, renumber rows and warn about members missing from the current user list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using static SBO.Businesslogic.ValidValuesHelper;
using ImportExportFormType = Shared.View.ImportExportForm.Panelevel;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.LRF;
using SAPbouiCOM;

namespace Shared.View
{
    public class UserGroupForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_B1UP_USERGROUP";

        /// <summary>
        /// Base handling runs first. Two helpers then get FormType: one also receives
        /// SetupValidValues, the other the matrix and its '#' column. The add and remove buttons
        /// clear BubbleEvent after their work so the press goes no further.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.SetupLogInstanceOpen(FormType, FormType, eventForm, SetupValidValues);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Uid, Matrix.Columns.Hash);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.AddLine))
                {
                    AddLine(eventForm, pVal);
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsItemPressed(Button.RemoveLine))
                {
                    RemoveLine(eventForm, pVal);
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsItemPressed("1", EventState.BeforeAction))
                {
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                    {
                        Validate(pVal, eventForm);
                    }
                }
                else if (pVal.IsItemPressed("1", EventState.OK))
                {
                    UserGroupController.Refresh();
                    Addon.SetupEventFilter();
                }
                else if (pVal.IsItemPressed(Button.Import, EventState.BeforeAction))
                {
                    if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        Notification.StatusbarError(Translation.YouCantImportWhileBeingInUpdateMode);
                        pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
            }
        }

        /// <summary>
        /// The prompt offers One, Multiple and Cancel. One picks a single XML file and imports it
        /// into this form's matrix, and Multiple opens the import/export form. Any other answer, or
        /// an empty file choice, does nothing. When the form is not in add mode, menu 1282 is
        /// activated before the import.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            switch (Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.One))
            {
                case MessageBoxButton.One :
                    var fileName = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                            B1MenuItem.ActivateMenuItem("1282");
                        ImportExportController.Import(fileName, eventForm, Matrix.Uid);
                    }
                    break;
                case MessageBoxButton.Two :
                    ImportExportForm.OpenForm(ImportExportFormType.Import);
                    break;
            }
        }

        /// <summary>
        /// A single-record export is offered only in OK or update mode; in any other mode the
        /// multiple-export form opens straight away. The success message follows only a non-empty
        /// file choice.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                switch (Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.One))
                {
                    case MessageBoxButton.One:
                        var fileName = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            ImportExportController.Export(eventForm, fileName);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.Two:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        private static void ExportMultiple()
        {
            ImportExportForm.OpenForm(ImportExportFormType.Export);
        }

        /// <summary>
        /// Every check runs even after an earlier one fails, so one save can report several errors,
        /// and each failure clears BubbleEvent. The code must not equal any user code, ignoring
        /// case. The matrix is flushed first so that the line datasource holds the current edits.
        /// Member codes are lowercased and blanks are skipped: lines Bob, (blank), bob give codes
        /// [bob] with a duplicate found, and all-blank lines leave codes empty and fail the last
        /// check.
        /// </summary>
        private static void Validate(B1ItemEvent pVal, B1Form eventForm)
        {
            var validUsers = ValidValuesHelper.Common.Users;
            var code = eventForm.EditTexts[EditText.Code].ValueAsString;
            var name = eventForm.EditTexts[EditText.Name].ValueAsString;
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(name))
            {
                Notification.StatusbarError(Translation.ACodeAndANameIsRequired);
                pVal.BubbleEvent = false;
            }
            if (code != null && validUsers.Any(x => string.Equals(x.Key, code, System.StringComparison.InvariantCultureIgnoreCase)))
            {
                Notification.StatusbarError(Translation.UserGroupCodeIsTheSameAsAnUserCode);
                pVal.BubbleEvent = false;
            }
            var dataSource = eventForm.DBDatasources["@BOY_B1UP_USERGROUPL"];
            var codes = new List<string>();
            eventForm.Matrixes[Matrix.Uid].FlushToDataSource();
            bool hasDuplicates = false;
            for (int i = 0; i < dataSource.Size; i++)
            {
                var c = dataSource.GetValueAsString("U_BOY_USER", i).ToLowerInvariant();
                if (!string.IsNullOrEmpty(c))
                {
                    if (codes.Contains(c))
                        hasDuplicates = true;
                    else
                        codes.Add(c);
                }
            }
            if (hasDuplicates)
            {
                Notification.StatusbarError(Translation.TheSameUserCodeAreSelectedMoreThanOnce);
                pVal.BubbleEvent = false;
            }
            if (codes.Count == 0)
            {
                Notification.StatusbarError(Translation.NoUserCodesSelected);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Only forms of FormType are handled. Before menu 1283 runs, the user must confirm
        /// removing the group, and declining cancels the menu; after menu 1282 or 1281 has run,
        /// focus moves to the code field.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form f)
        {
            base.EventMenu(pVal, f);
            if (f.TypeEx != FormType) return;
            if (pVal.MenuUID == "1283")
            {
                if (pVal.BeforeAction)
                {
                    if (!Notification.Prompt(Translation.AreYouSureYouWantToRemoveThisUsergroup))
                    {
                        pVal.BubbleEvent = false;
                    }
                }
            }
            else if (pVal.MenuUID == "1282" || pVal.MenuUID == "1281")
            {
                if (!pVal.BeforeAction)
                    f.EditTexts[EditText.Code].Focus();
            }
        }

        /// <summary>
        /// Row numbers are refreshed and inactive members reported only after a successful data
        /// load on this form type.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            var formTypeEx = pVal.FormTypeEx;
            if (formTypeEx != FormType) return;
            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                eventForm.Matrixes[Matrix.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.AfterLoad);
                CheckUserGroupForInActiveMembers(eventForm);
            }
        }

        /// <summary>
        /// Collects the non-blank user codes in the matrix that are not keys of the list GetUsersEx
        /// returns, built by the same call SetupValidValues uses for the combo. The message is
        /// always built but shown only when at least one code is missing: with rows anna and old1
        /// and only anna known, the text is followed by (old1).
        /// </summary>
        private static void CheckUserGroupForInActiveMembers(B1Form eventForm)
        {
            var message = new StringBuilder();
            message.Append(Translation.TheFollowingUsersAreNoLongerActive);
            message.Append("(");
            var validValues = ValidValuesHelper.Common.GetUsersEx(UserValidValueKeyOption.UserCode, UserValidValueValueOption.UserName, false);
            var notFounds = new List<string>();
            foreach (B1MatrixRow matrixRow in eventForm.Matrixes[Matrix.Uid].Rows)
            {
                var userCode = matrixRow.GetValueAsString(Matrix.Columns.UserCode);
                if (!validValues.ContainsKey(userCode) && !string.IsNullOrWhiteSpace(userCode))
                    notFounds.Add(userCode);
            }
            message.Append(string.Join(", ", notFounds));
            message.Append(")");
            if (notFounds.Count > 0)
            {
                Notification.StatusbarError(message.ToString());
            }
        }

        /// <summary>
        /// Asks for confirmation first, and declining leaves the matrix unchanged. RemoveSelected
        /// gets the line datasource and the message to show when no line is selected.
        /// </summary>
        private static void RemoveLine(B1Form eventForm, B1ItemEvent pVal)
        {
            var matrix = eventForm.Matrixes[Matrix.Uid];
            var dataSource = eventForm.DBDatasources["@BOY_B1UP_USERGROUPL"];
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                matrix.Data.RemoveSelected(pVal, dataSource, true, SboTranslation.NoLineSelected, true);
        }

        /// <summary>
        /// Adds a line to the matrix, passing the line datasource that backs it.
        /// </summary>
        private static void AddLine(B1Form eventForm, B1ItemEvent pVal)
        {
            var matrix = eventForm.Matrixes[Matrix.Uid];
            var datasource = eventForm.DBDatasources["@BOY_B1UP_USERGROUPL"];
            matrix.Data.Add(pVal, datasource, true, true);
        }

        /// <summary>
        /// DefinedFormType ties this handler instance to FormType.
        /// </summary>
        public UserGroupForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Freeze and UnFreeze sit in try/finally, so the form is unfrozen even if setup throws.
        /// The code field is disabled in OK mode, and the add and remove buttons are disabled in
        /// find mode.
        /// </summary>
        public static void OpenForm()
        {
            var f = DesignForm();
            try
            {
                f.Freeze();
                SetupValidValues(f);
                f.EditTexts[EditText.Code].SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                f.Buttons[Button.AddLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                f.Buttons[Button.RemoveLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Fills the user-code combo with user codes as keys and user names as descriptions;
        /// EventItem also passes this method to SetupLogInstanceOpen.
        /// </summary>
        private static void SetupValidValues(B1Form f)
        {
            f.Matrixes[Matrix.Uid].Columns[Matrix.Columns.UserCode].SetValidValues(ValidValuesHelper.Common.GetUsersEx(UserValidValueKeyOption.UserCode, UserValidValueValueOption.UserName, false));
        }

        /// <summary>
        /// Reuses the layout saved as XML when GetFromXml finds one. Otherwise it builds the
        /// layout, binds the fields to the header and line tables, makes the code field the browse
        /// key and saves the XML for next time.
        /// </summary>
        private static B1Form DesignForm()
        {
            var f = B1Form.GetFromXml(FormType);
            if (f == null)
            {
                f = new B1Form(Translation.Usergroups, FormType, BoFormBorderStyle.fbs_Fixed, 410, 320, FormType, true);
                var lbCode = f.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 50);
                var lbName = f.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 50);
                var lbUsers = f.StaticTexts.Add(StaticText.Users, SboTranslation.Users);
                var txtCode = f.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_B1UP_USERGROUP", "Code");
                var txtName = f.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_B1UP_USERGROUP", "Name", 155);
                var matrix = f.Matrixes.Add(Matrix.Uid, 300, 200, BoMatrixSelect.ms_Auto);
                matrix.Columns.AddEditText(Matrix.Columns.Hash, "#", 25, false, true, "@BOY_B1UP_USERGROUPL", "LineId");
                matrix.Columns.AddComboBox(Matrix.Columns.UserCode, Translation.UserCode, 257, true, true, "@BOY_B1UP_USERGROUPL", "U_BOY_USER");
                var btnAdd = f.Buttons.Add(Button.AddLine, SboTranslation.Add);
                var btnRemove = f.Buttons.Add(Button.RemoveLine, SboTranslation.Remove);
                var btnExport = f.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
                var btnImport = f.Buttons.Add(Button.Import, SboTranslation.Import);
                lbCode.Move(5, 5);
                txtCode.PlaceRightTo(lbCode);
                lbName.PlaceRightTo(txtCode);
                txtName.PlaceRightTo(lbName);
                lbUsers.PlaceBelow(lbCode, 10);
                matrix.PlaceBelow(lbUsers);
                matrix.PlaceRelatedButtons(btnAdd, btnRemove);
                btnImport.PlaceLeftTo(btnExport);
                txtName.LinkTo(lbName);
                f.BrowseBy = txtCode.UniqueID;
                f.AddSupportForHebrewLanguage();
                f.SaveToXML();
            }
            return f;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "UserGroups";
        }

        /// <summary>
        /// DesignForm creates the items with these UIDs, and the handlers look them up by the same
        /// values.
        /// </summary>
        private struct Button
        {
            public const string AddLine = "BOY_9";
            public const string RemoveLine = "BOY_10";
            public const string Export = "BOY_11";
            public const string Import = "BOY_12";
        }

        private struct EditText
        {
            public const string Code = "BOY_4";
            public const string Name = "BOY_5";
        }

        private struct Matrix
        {
            public const string Uid = "BOY_6";

            public struct Columns
            {
                public const string Hash = "BOY_7";
                public const string UserCode = "BOY_8";
            }
        }

        private struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Name = "BOY_2";
            public const string Users = "BOY_3";
        }
    }
}
