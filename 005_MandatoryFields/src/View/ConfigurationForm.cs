/*
 * Builds, opens and drives a configuration form that stores which items and matrix or grid columns
 * of other forms must be filled, with a header record in @BOY_MANDATORY and rows in
 * @BOY_MANDATORY_LINES. DesignForm creates the layout once, and OpenForm loads it and optionally
 * fetches a record by code. The overridden Event methods handle item, menu, right-click and data
 * events, either on this form or on the forms being checked. The right-click path records an item
 * or column on another form, then makes it mandatory by adding a row to a new or existing
 * configuration. The instance field _formTypeToWorkWith carries the saved form type from the
 * before-action press of button "1" to its after-action, where open forms of that type are
 * recoloured.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using Elderix.Utilities;
using MandatoryFields.Control;
using MandatoryFields.LRF;
using MandatoryFields.Model;
using SAPbouiCOM;
using SBO.Businesslogic.FormInfo;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Application = System.Windows.Forms.Application;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using ImportExportController = MandatoryFields.Control.ImportExportController;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;

namespace MandatoryFields.View
{
    /// <summary>
    /// Registers under FormType through DefinedFormType. Every handler below checks the form type
    /// itself before acting on this form's items, because menu and right-click events may arrive
    /// from other forms.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Setting DefinedFormType to the FormType constant lets the base adapter tie this module
        /// to the configuration form's type.
        /// </summary>
        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// The form's type. It is also used as a menu UID: in EventMenu, choosing it opens a blank
        /// form.
        /// </summary>
        public const string FormType = "BOY_MANDATORY_CONFIG";

        /// <summary>
        /// Holds the form type captured when button "1" is pressed before action in add or update
        /// mode, and only if the press was not vetoed. It is read after the action to recolour open
        /// forms of that type. It is never cleared, so a later save with no captured value reuses
        /// the previous one.
        /// </summary>
        string _formTypeToWorkWith;

        /// <summary>
        /// UID of the user data source behind the colour sample field. It is not bound to a table,
        /// so the text shown there is never saved.
        /// </summary>
        struct Userdatasource
        {
            public const string SampleColorField = "BOY_U1";
        }

        /// <summary>
        /// UIDs of the caption labels. The three description labels are linked to their edit fields
        /// in DesignForm.
        /// </summary>
        struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Description = "BOY_2";
            public const string AddUpdateUid = "BOY_15";
            public const string FormType = "BOY_50";
            public const string Users = "BOY_51";
            public const string Tip1 = "BOY_57";
            public const string Tip2 = "BOY_58";
            public const string MarkWithColor = "BOY_59";
            public const string Category = "BOY_S1";
            public const string CustomPrefix = "BOY_S2";
            public const string ShowMessageAs = "BOY_S3";
        }

        public struct EditText
        {
            public const string Code = "BOY_9";
            public const string Description = "BOY_10";
            public const string AddUpdateUid = "BOY_16";
            public const string Users = "BOY_54";
            public const string FormType = "BOY_55";
            public const string SampleColorField = "BOY_E1";
            public const string CustomPrefix = "BOY_E2";
        }

        /// <summary>
        /// UIDs of the header check boxes, bound to U_BOY_ADD, U_BOY_UPD, U_BOY_OK and U_BOY_ISAC.
        /// </summary>
        struct Checkbox
        {
            public const string CheckAdd = "BOY_3";
            public const string CheckUpdate = "BOY_4";
            public const string CheckOk = "BOY_CH1";
            public const string Active = "BOY_56";
        }

        /// <summary>
        /// UIDs of the header combo boxes. Their valid values are filled at runtime by
        /// SetupDefaultValues, not stored in the design.
        /// </summary>
        struct Combobox
        {
            public const string Category = "BOY_CB1";
            public const string ShowMessageAs = "BOY_CB2";
        }

        /// <summary>
        /// The two option buttons share the U_BOY_USRS field, so only one of them can be on at a
        /// time.
        /// </summary>
        struct RadioButton
        {
            public const string UserInclude = "BOY_52";
            public const string UserExclude = "BOY_53";
        }

        struct Matrix
        {
            public struct Lines
            {
                public const string Uid = "BOY_11";
                public struct Columns
                {
                    public const string Hash = "BOY_11a";
                    public const string ItemUid = "BOY_11b";
                    public const string Description = "BOY_11c";
                    public const string EmptyValue = "BOY_11d";
                    public const string ColumnUid = "BOY_11e";
                    public const string IgnoreLastRow = "BOY_11f";
                    public const string Category = "BOY_11g";
                    public const string WarningOnly = "BOY_11h";
                }
            }
        }

        /// <summary>
        /// UIDs of the extra buttons. The standard buttons "1" and "2" are referred to by their
        /// literal UIDs.
        /// </summary>
        struct Button
        {
            public const string AddLine = "BOY_5";
            public const string RemoveLine = "BOY_6";
            public const string Import = "BOY_12";
            public const string Export = "BOY_13";
            public const string SelectUsers = "BOY_61";
            public const string SelectColor = "BOY_B1";
            public const string NoColor = "BOY_B2";
        }

        /// <summary>
        /// Returns the cached design if B1Form.GetFromXml finds one for FormType. Otherwise it
        /// builds the form item by item and saves it with SaveToXML, so later calls take the cached
        /// branch. Changes to the layout code therefore take effect only when no cached design is
        /// found.
        /// </summary>
        static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                // The fixed border and the size of 830 by 374 frame the layout below, including
                // the 735-wide matrix.
                eventForm = new B1Form(Translation.MandatoryFieldsConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 830, 374, "BOY_MANDATORY", true);

                eventForm.UserDatasources.Add(Userdatasource.SampleColorField, BoDataType.dt_SHORT_TEXT, 254);

                var code = eventForm.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 100);
                var description = eventForm.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 100);
                var category = eventForm.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 100);
                var addUpdateUid = eventForm.StaticTexts.Add(StaticText.AddUpdateUid, Translation.AddUpdateUid, 100);
                var formType = eventForm.StaticTexts.Add(StaticText.FormType, SboTranslation.Formtype, 100);
                var users = eventForm.StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, 105);
                var tip1 = eventForm.StaticTexts.Add(StaticText.Tip1, Translation.TipIfYouWantToMakeAUdfMandatoryYouMustFirst, 350);
                var tip2 = eventForm.StaticTexts.Add(StaticText.Tip2, Translation.MoveItOntoTheRelevantFormUsingItemPlacementTool, 350);
                var markWithColor = eventForm.StaticTexts.Add(StaticText.MarkWithColor, Translation.MarkMandatoryFieldsWithColor, 160);
                var customPrefix = eventForm.StaticTexts.Add(StaticText.CustomPrefix, "Message prefix", 100);
                var showMessageAs = eventForm.StaticTexts.Add(StaticText.ShowMessageAs, "Show message as", 100);

                var codeEdit = eventForm.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_MANDATORY", "Code", 150);
                var formTypeEdit = eventForm.EditTexts.Add(EditText.FormType, SboTranslation.Formtype, "@BOY_MANDATORY", "U_BOY_FTEX", 150);
                var descEdit = eventForm.EditTexts.Add(EditText.Description, SboTranslation.Description, "@BOY_MANDATORY", "U_BOY_DESC", 150);
                var categoryCb = eventForm.ComboBoxes.Add(Combobox.Category, true, "@BOY_MANDATORY", "U_BOY_CATE", 150);
                var addUpdateUidEdit = eventForm.EditTexts.Add(EditText.AddUpdateUid, Translation.AddUpdateUid, "@BOY_MANDATORY", "U_BOY_AUID", 150);
                var userEdit = eventForm.EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll, "@BOY_MANDATORY", "U_BOY_USR", 280);
                // The colour sample uses the unbound user data source, so it is only a preview.
                // OpenForm fills it with Translation.ColorTest and the colour handlers paint it.
                var sampleColorField = eventForm.EditTexts.Add(EditText.SampleColorField, String.Empty, Userdatasource.SampleColorField, 75);
                var customPrefixEdit = eventForm.EditTexts.Add(EditText.CustomPrefix, "Custom message prefix", "@BOY_MANDATORY", "U_BOY_CUSM", 150);
                var showMessageAsCb = eventForm.ComboBoxes.Add(Combobox.ShowMessageAs, true, "@BOY_MANDATORY", "U_BOY_SMB", 150);

                // Both option buttons write to U_BOY_USRS. The last argument of the second one
                // names the first, grouping the two buttons together.
                var usersInclude = eventForm.OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, "@BOY_MANDATORY", "U_BOY_USRS", String.Empty);
                var usersExclude = eventForm.OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, "@BOY_MANDATORY", "U_BOY_USRS", RadioButton.UserInclude);
                usersInclude.Width = 90;
                usersExclude.Width = 110;
                // The Include button stores "0" and the Exclude button stores "1". Each uses "X"
                // as its off value.
                usersInclude.ValOn = 0.ToString(CultureInfo.InvariantCulture);
                usersInclude.ValOff = "X";
                usersExclude.ValOn = 1.ToString(CultureInfo.InvariantCulture);
                usersExclude.ValOff = "X";

                var addCheckbox = eventForm.CheckBoxes.Add(Checkbox.CheckAdd, Translation.CheckDuringAdd, "@BOY_MANDATORY", "U_BOY_ADD", 160);
                var udpCheckbox = eventForm.CheckBoxes.Add(Checkbox.CheckUpdate, Translation.CheckDuringUpdate, "@BOY_MANDATORY", "U_BOY_UPD", 160);
                var okCheckbox = eventForm.CheckBoxes.Add(Checkbox.CheckOk, Translation.CheckDuringOk, "@BOY_MANDATORY", "U_BOY_OK", 160);
                var activeCheckbox = eventForm.CheckBoxes.Add(Checkbox.Active, SboTranslation.Active, "@BOY_MANDATORY", "U_BOY_ISAC", 50);

                // Single selection lets RemoveLine act on exactly one chosen row.
                var matrix = eventForm.Matrixes.Add(Matrix.Lines.Uid, 735, 155, BoMatrixSelect.ms_Single);
                // The "#" column shows LineId and is not editable. EventItem also blocks column
                // selection on it.
                matrix.Columns.AddEditText(Matrix.Lines.Columns.Hash, "#", 20, false, true, "@BOY_MANDATORY_LINES", "LineId");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.ItemUid, SboTranslation.GuiItemUid, 50, true, true, "@BOY_MANDATORY_LINES", "U_BOY_UID");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.Description, SboTranslation.Description, 242, true, true, "@BOY_MANDATORY_LINES", "U_BOY_DESC");
                matrix.Columns.AddCheckBox(Matrix.Lines.Columns.WarningOnly, Translation.WarningOnly, 75, true, true, "@BOY_MANDATORY_LINES", "U_BOY_WARL");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.EmptyValue, Translation.EmptyValue, 75, true, true, "@BOY_MANDATORY_LINES", "U_BOY_EMPT");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.ColumnUid, SboTranslation.Column, 75, true, true, "@BOY_MANDATORY_LINES", "U_BOY_COL");
                matrix.Columns.AddCheckBox(Matrix.Lines.Columns.IgnoreLastRow, SboTranslation.IgnoreLastLine, 100, true, true, "@BOY_MANDATORY_LINES", "U_BOY_ILR");
                matrix.Columns.AddComboBox(Matrix.Lines.Columns.Category, SboTranslation.Category, 80, true, true, "@BOY_MANDATORY_LINES", "U_BOY_CATE");

                var addLine = eventForm.Buttons.Add(Button.AddLine, SboTranslation.Add);
                var removeLine = eventForm.Buttons.Add(Button.RemoveLine, SboTranslation.Remove);
                var import = eventForm.Buttons.Add(Button.Import, SboTranslation.Import);
                var export = eventForm.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
                var selectUsers = eventForm.Buttons.Add(Button.SelectUsers, "...", 20, 14);
                var selectColor = eventForm.Buttons.Add(Button.SelectColor, Translation.SelectColor, 70, 14);
                var noColor = eventForm.Buttons.Add(Button.NoColor, Translation.NoColor, 70, 14);

                // Placement starts from the Code label at (5, 5). Every later item is placed
                // relative to an item that already has a position, which builds the header as
                // label and field pairs down the left side.
                code.Move(5, 5);
                formType.PlaceBelow(code);
                formTypeEdit.PlaceRightTo(formType);
                description.PlaceBelow(formType);
                descEdit.PlaceRightTo(description);
                category.PlaceBelow(description);
                categoryCb.PlaceRightTo(category);
                codeEdit.PlaceRightTo(code);
                addUpdateUid.PlaceBelow(category);
                customPrefix.PlaceBelow(addUpdateUid);
                customPrefixEdit.PlaceRightTo(customPrefix);
                addUpdateUidEdit.PlaceRightTo(addUpdateUid);
                showMessageAs.PlaceBelow(customPrefix);
                showMessageAsCb.PlaceRightTo(showMessageAs);
                // The matrix sits under the last header row with an extra gap of 19, and the Add
                // and Remove buttons stack to its right.
                matrix.PlaceBelow(showMessageAs, 19);
                addLine.PlaceRightTo(matrix, 5);
                removeLine.PlaceBelow(addLine);
                addCheckbox.PlaceRightTo(formTypeEdit);
                udpCheckbox.PlaceRightTo(descEdit);
                import.PlaceLeftTo(export);
                users.PlaceRightTo(codeEdit);
                userEdit.PlaceRightTo(users);
                usersInclude.PlaceBelow(userEdit);
                usersInclude.Move(110, 0);
                usersExclude.PlaceRightTo(usersInclude);
                okCheckbox.PlaceBelow(udpCheckbox);

                description.LinkTo(descEdit);
                code.LinkTo(codeEdit);
                addUpdateUid.LinkTo(addUpdateUidEdit);

                //Active checkbox
                activeCheckbox.PlaceAboveEx("1", 5);
                // The tips line up with the standard button "2" and are nudged up by 8.
                tip1.PlaceRightTo("2");
                tip1.Move(0, -8);
                tip2.PlaceBelow(tip1);
                markWithColor.PlaceBelow(okCheckbox);
                selectColor.PlaceBelow(markWithColor);
                noColor.PlaceRightTo(selectColor, 3);
                sampleColorField.PlaceRightTo(markWithColor, 5);

                tip1.ForeColorEx = Color.Maroon;
                tip2.ForeColorEx = Color.Maroon;

                selectUsers.PlaceRightTo(userEdit, 1);

                // Browsing by Code lets record navigation and find mode work on the Code field.
                eventForm.BrowseBy = EditText.Code;

                eventForm.Buttons.AddHelpButton(EditText.AddUpdateUid, true);

                eventForm.AddSupportForHebrewLanguage();

                // Saving here means the build block above runs only when no cached design exists.
                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// Opens a new instance of the form. With a non-empty code, it switches to find mode, types
        /// the code and presses "1", which loads that configuration. With an empty code, the form
        /// keeps whatever mode it opened in. All setup runs inside Freeze, so the form is redrawn
        /// once at the end.
        /// </summary>
        public static B1Form OpenForm(string code)
        {
            B1Form eventForm = DesignForm();

            using (eventForm.Freeze())
            {
                eventForm.AddEnviromentInformationToTitle();

                // The line and user buttons are disabled in find mode, where no record is being
                // edited.
                eventForm.Buttons[Button.AddLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                eventForm.Buttons[Button.RemoveLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                eventForm.Buttons[Button.SelectUsers].SetEnabledStatus(BoAutoFormMode.afm_Find, false);

                // The combo boxes get their valid values on every open, because the cached design
                // does not keep them.
                SetupDefaultValues(eventForm);

                var codeItem = eventForm.Items[EditText.Code];
                // Code is editable only in find mode. In add mode it is filled by SetNewCode.
                codeItem.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                codeItem.SetEnabledStatus(BoAutoFormMode.afm_Add, false);

                eventForm.EditTexts[EditText.FormType].Focus();

                eventForm.UserDatasources[Userdatasource.SampleColorField].ValueAsString = Translation.ColorTest;

                // This branch is used when loading by code, and also by the on-the-fly path, which
                // instead passes an empty string and fills the code itself.
                if (code.IsNotEmpty())
                {
                    eventForm.SwitchToFind();
                    eventForm.EditTexts[EditText.Code].Value = code;
                    eventForm.Buttons["1"].Click();
                }
            }

            return eventForm;
        }

        /// <summary>
        /// Fills the header Category combo and the matrix Category column from
        /// ConfigurationCategoriesController, and fills the show-message combo from
        /// CreateShowMessageAsValidValues. The same method is also passed to SetupLogInstanceOpen
        /// in EventItem.
        /// </summary>
        static void SetupDefaultValues(B1Form eventForm)
        {
            eventForm.ComboBoxes[Combobox.Category].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());
            var showMessageAs = eventForm.ComboBoxes[Combobox.ShowMessageAs];
            showMessageAs.SetValidValues(CreateShowMessageAsValidValues());
            // ExpandType set to value and description shows both the stored number and its label.
            showMessageAs.ExpandType = BoExpandType.et_ValueDescription;
            eventForm.Matrixes[Matrix.Lines.Uid].Columns[Matrix.Lines.Columns.Category].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());
        }

        /// <summary>
        /// Keys are the integer values of ShowMessageAsEnum written as decimal strings, so
        /// U_BOY_SMB stores a number, not the display text.
        /// </summary>
        static Dictionary<string, string> CreateShowMessageAsValidValues() => new Dictionary<string, string> {{((int)ShowMessageAsEnum.StatusBar).ToString("d"), "StatusBar"}, {((int)ShowMessageAsEnum.MessageBox).ToString("d"), "Message box"}};

        /// <summary>
        /// Runs the shared base and helper setup for each item event, then, only for this form
        /// type, walks an else-if chain in which at most one branch runs per event. For a press of
        /// button "1", the before-action branches are tested first, so the after-action branch runs
        /// only after a press that was allowed through.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);

            pVal.SetupLogInstanceOpen(FormType, "BOY_MANDATORY", eventForm, SetupDefaultValues);

            if (pVal.FormTypeEx == FormType)
            {
                // Before a record is added, the header is checked, a fresh code is chosen, and the
                // press may be vetoed by setting BubbleEvent to false.
                if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.BeforeAction))
                {
                    ValidateConfiguration(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
                {
                    // The form type is captured only if an earlier handler has not already
                    // cancelled the update.
                    if (pVal.BubbleEvent)
                        _formTypeToWorkWith = eventForm.EditTexts[EditText.FormType].GetDataSourceValueAsString();
                }
                else if (pVal.IsItemPressed("1", EventState.AfterAction))
                {
                    // Open forms are recoloured before the add-mode code reset, while
                    // _formTypeToWorkWith still holds the value captured before the action.
                    ApplyMandatoryFieldsOnTheFly();
                    UpdateConfiguration(pVal, eventForm);
                    if (eventForm.Mode == BoFormMode.fm_ADD_MODE) ResetColorPreview(eventForm);
                }
                else if (pVal.IsMatrixLoad(Matrix.Lines.Uid))
                {
                    LoadConfigurationMatrixData(eventForm);
                }
                else if (pVal.IsItemPressed(Button.AddLine))
                {
                    AddLineToConfiguration(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.RemoveLine))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.BeforeAction && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate) && pVal.ItemUID == EditText.FormType && pVal.EventType == BoEventTypes.et_VALIDATE && pVal.InnerEvent == false && pVal.ItemChanged == true)
                {
                    DisplayFormInfo(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Import, EventState.BeforeAction))
                {
                    if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        Notification.StatusbarError(Translation.YouCantImportWhileBeingInUpdateMode);
                        pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.IsItemPressed(Button.SelectUsers))
                {
                    // Opens the user picker, which writes the selected users into the Users edit
                    // field.
                    SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Users, null, -1);
                }
                else if (pVal.IsItemPressed(Button.SelectColor))
                {
                    SelectColor(eventForm);
                }
                else if (pVal.IsItemPressed(Button.NoColor))
                {
                    ResetColors(eventForm);
                }
            }
        }

        /// <summary>
        /// After confirmation, both colour fields are set to 0, which ApplyColorPreview treats as
        /// no colour. An OK-mode form is switched to update so the change can be saved.
        /// </summary>
        void ResetColors(B1Form eventForm)
        {
            if (Notification.Prompt(Translation.AreYouSureYouWantToRemoveTheMandatoryFieldsColorsForThisConfiguration))
            {
                eventForm.DBDatasources["@BOY_MANDATORY"].SetValue("U_BOY_COL", 0);
                eventForm.DBDatasources["@BOY_MANDATORY"].SetValue("U_BOY_FCOL", 0);
                Notification.StatusbarWarning(Translation.NoColorWarning);
                ApplyColorPreview(eventForm);

                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Asks whether to set the background or the text colour, opens a colour dialog starting at
        /// the current background colour, and stores the chosen colour as an OLE integer in
        /// U_BOY_COL or U_BOY_FCOL. Choosing the third button, or getting button0 back, leaves
        /// without any change.
        /// </summary>
        void SelectColor(B1Form eventForm)
        {
            var modeToSetColorFor = Notification.Prompt(Translation.SetBackgroundColorOrTextColor, Translation.Background, Translation.Text, SboTranslation.Cancel);

            if (modeToSetColorFor == MessageBoxButton.button3 || modeToSetColorFor == MessageBoxButton.button0) return;

            B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_MANDATORY"];

            int currentColor = dataSource.GetValueAsInteger("U_BOY_COL");

            // The preset values are turned into OLE integers for the dialog's CustomColors array.
            var greyish = ColorTranslator.ToOle(ColorTranslator.FromOle(-5192482));
            var blueGreyish = ColorTranslator.ToOle(ColorTranslator.FromOle(-332841));
            var lightBluish = ColorTranslator.ToOle(ColorTranslator.FromOle(-10039894));
            var darkBluish = ColorTranslator.ToOle(ColorTranslator.FromOle(-14774017));
            var yellowWhite = ColorTranslator.ToOle(Color.FromArgb(254, 240, 158));

            var colorToApply = Color.Empty;

            // The dialog always starts from U_BOY_COL, even when the text colour is being chosen.
            var colorDialog = new System.Windows.Forms.ColorDialog { Color = ColorTranslator.FromOle(currentColor), AnyColor = true, CustomColors = new[] {greyish, blueGreyish, lightBluish, darkBluish, yellowWhite}};
            colorToApply = SBO.UI.Dialogs.ColorDialog.ChooseColor(colorDialog);
            // Color.Empty from ChooseColor means no colour was picked, so nothing is stored and
            // the mode stays unchanged.
            if (colorToApply != Color.Empty)
            {
                switch (modeToSetColorFor)
                {
                    case MessageBoxButton.button1:
                        dataSource.SetValue("U_BOY_COL", ColorTranslator.ToOle(colorToApply));
                        break;
                    case MessageBoxButton.button2:
                        dataSource.SetValue("U_BOY_FCOL", ColorTranslator.ToOle(colorToApply));
                        break;
                }

                ApplyColorPreview(eventForm);

                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Paints the sample field from the stored header colours. A value of 0 falls back to black
        /// text or a white background. ColorTranslator.ToOle of pure black is also 0, so a black
        /// colour stored here is shown the same as no colour.
        /// </summary>
        static void ApplyColorPreview(B1Form eventForm)
        {
            var colorField = eventForm.Items[EditText.SampleColorField];

            B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_MANDATORY"];

            var foreColor = dataSource.GetValueAsInteger("U_BOY_FCOL");
            var backColor = dataSource.GetValueAsInteger("U_BOY_COL");

            if (foreColor != 0)
                colorField.ForeColor = foreColor;
            else
                colorField.ForeColorEx = Color.Black;

            if (backColor != 0)
                colorField.BackColor = backColor;
            else
                colorField.BackColorEx = Color.White;
        }

        /// <summary>
        /// For each open form whose type is _formTypeToWorkWith, MandatoryFieldColorController
        /// re-marks the mandatory fields. An empty captured type skips the loop. Any exception is
        /// caught and dropped, so the after-action handling in EventItem always goes on to
        /// UpdateConfiguration.
        /// </summary>
        void ApplyMandatoryFieldsOnTheFly()
        {
            try
            {
                string formTypeToWorkWith = _formTypeToWorkWith;

                if (!String.IsNullOrEmpty(formTypeToWorkWith))
                {
                    foreach (var form in B1Form.GetFormsOfType(formTypeToWorkWith))
                    {
                        MandatoryFieldColorController.AddColorToMandatoryFields(form, formTypeToWorkWith);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles menus for this form and for the forms being checked. If SetupDeleteControl
        /// reports that it handled a delete, processing stops before the user picker and the
        /// switch.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            pVal.SetupFocusControl(eventForm, FormType, EditText.FormType);

            if (pVal.SetupDeleteControl(eventForm, FormType, SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                return;
            }

            SelectUsers.HandleMenuEvent(pVal, eventForm, FormType, BoFormItemTypes.it_EDIT, EditText.Users, null);

            switch (pVal.MenuUID)
            {
                case "BOY_MANDATORY_ADD":
                    // Runs before the action, using the item and column recorded by
                    // RightClickOnTheFlyController on the form where the menu was opened.
                    if (pVal.BeforeAction)
                    {
                        MakeMandatoryOnTheFly(eventForm);
                    }
                    break;
                case FormType: //Add NEW FORM TYPE
                    if (pVal.BeforeAction)
                    {
                        OpenForm(string.Empty);
                    }
                    break;
                case "1282": //Prepare for New CONFIG ENTERED
                    // After add mode is entered, a new code and one blank line are prepared, menu
                    // 1287 is disabled and the colour preview is cleared.
                    if (pVal.BeforeAction == false && eventForm.TypeEx == FormType)
                    {
                        SetNewCode(eventForm);
                        AddUdfLine(eventForm);
                        eventForm.EnableMenu("1287", false);
                        ResetColorPreview(eventForm);
                    }
                    break;
                case "1281": //Prepare for DISPLAY CONFIG
                    if (pVal.BeforeAction == false && eventForm.TypeEx == FormType)
                    {
                        eventForm.EnableMenu("1287", false);
                        ResetColorPreview(eventForm);
                    }
                    break;
                case "1283": //Have taken care of
                    // The static flag is true during the before-action pass of this menu and false
                    // after it, so it is set only while that menu is being processed.
                    MandatoryFieldCheckController.TriggerWarningHaveTakenCareOfBusiness = pVal.BeforeAction;
                    if (pVal.BeforeAction == false && eventForm.TypeEx == FormType)
                    {
                        ResetColorPreview(eventForm);
                    }
                    break;
                case "1287": //Copy row
                    if (pVal.BeforeAction == false && eventForm.TypeEx == FormType)
                    {
                        DuplicateConfiguration(eventForm);
                    }
                    break;
                case "5907":
                case "1286":
                case "1284":
                    // These menus run on any form. Before the action, the current form is checked
                    // against its configuration and the menu can be vetoed. After the action, the
                    // flag that DoCheckOnMenuClick may have set is cleared.
                    if (pVal.BeforeAction)
                        DoCheckOnMenuClick(pVal, eventForm);
                    else
                        MandatoryFieldCheckController.TriggerWarningHaveTakenCareOfBusiness = false;
                    break;
                case "BOY_MANDATORY_EXALL":
                    if (pVal.BeforeAction == false)
                    {
                        // The menu entry is removed before export starts. EventRightClick adds it
                        // again on the next qualifying right-click.
                        B1MenuItem.RemoveMenuItem("BOY_MANDATORY_EXALL");
                        ExportMultiple();
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets the sample to black on white without touching the stored colours. Use it when no
        /// record is loaded, as in add or find mode.
        /// </summary>
        void ResetColorPreview(B1Form eventForm)
        {
            var colorField = eventForm.Items[EditText.SampleColorField];
            colorField.ForeColorEx = Color.Black;
            colorField.BackColorEx = Color.White;
        }

        /// <summary>
        /// Refreshes the cached configurations before the multi-export form opens, so that form
        /// lists current data.
        /// </summary>
        static void ExportMultiple()
        {
            ConfigurationController.Refresh();
            ImportExportForm.OpenForm(ImportExportForm.ProcessModeEnum.ExportMultiple);
        }

        /// <summary>
        /// Adds the Export all entry to the Data menu for a before-action right-click in OK mode.
        /// Every other right-click event on this form removes it, including after-action ones. The
        /// user picker's own right-click handling then runs for any form type.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (eventForm.TypeEx == FormType)
            {
                if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_MANDATORY_EXALL", SboTranslation.ExportAll);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_MANDATORY_EXALL");
                }
            }

            SelectUsers.HandleRightClickEvent(pVal, eventForm, FormType, EditText.Users, null);
        }

        /// <summary>
        /// For this form type, reacts to successful data events. After a load, menu 1287 is
        /// enabled, row numbers are refreshed and the stored colours are previewed. After an add,
        /// update or delete, the cached configurations and the add-on's event filter are rebuilt so
        /// the change takes effect.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            string formType = pVal.FormTypeEx;

            if (formType == FormType)
            {
                //FORM DATA EVENT TRIGGERED
                if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    eventForm.EnableMenu("1287", true);
                    eventForm.Matrixes[Matrix.Lines.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.ReasonRowNumbersRearranged);
                    ApplyColorPreview(eventForm);
                }
                else if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    if (pVal.ActionSuccess)
                    {
                        ConfigurationController.Refresh();
                        Addon.SetupEventFilter();
                    }
                }
            }
        }

        static void LoadConfigurationMatrixData(B1Form eventForm)
        {
            eventForm.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
        }

        /// <summary>
        /// An empty form type vetoes the add. If no users are set and a configuration for the same
        /// form type already exists, the user must confirm, and declining vetoes the add. In every
        /// allowed case a fresh code is fetched just before saving. The form type is kept for the
        /// after-action recolouring only if the add still goes ahead.
        /// </summary>
        void ValidateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            string formType = eventForm.EditTexts[EditText.FormType].GetDataSourceValueAsString();
            string user = eventForm.EditTexts[EditText.Users].GetDataSourceValueAsString();

            if (formType == String.Empty)
            {
                Notification.StatusbarError(Translation.NoFormtypeWasProvidedInTheConfiguration);
                pVal.BubbleEvent = false;
                return;
            }

            if (user == String.Empty)
            {
                // Only configurations that apply to all users, shown by an empty Users field,
                // trigger the duplicate check. Configurations with a user list are always allowed.
                if (ConfigurationController.GetNumberOfSameConfigurations(formType) > 0)
                {
                    if (Notification.Prompt(Translation.SameConfigWarning))
                        SetNewCode(eventForm);
                    else
                        pVal.BubbleEvent = false;
                }
                else
                {
                    SetNewCode(eventForm);
                }
            }
            else
            {
                SetNewCode(eventForm);
            }

            if (pVal.BubbleEvent)
                _formTypeToWorkWith = formType;
        }

        /// <summary>
        /// After a successful add, the form stays in add mode. This prepares the next entry with a
        /// new code, focus on the form type field and one blank line, then refreshes the form.
        /// </summary>
        static void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormModeAdd) //First time a config is added we generate a new CODE and allow new CONFIG to be added
            {
                SetNewCode(eventForm);
                eventForm.Items[EditText.FormType].Focus();
                AddUdfLine(eventForm);
                eventForm.Update();
            }
        }

        static void AddLineToConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            // Appends a row to the lines data source and matrix, passing the ItemUid column to the
            // Data.Add helper.
            eventForm.Matrixes[Matrix.Lines.Uid].Data.Add(pVal, eventForm.DBDatasources["@BOY_MANDATORY_LINES"], true, Matrix.Lines.Columns.ItemUid, true);
        }

        static void AddUdfLine(B1Form eventForm)
        {
            eventForm.Matrixes[Matrix.Lines.Uid].Data.Add(false, eventForm.DBDatasources["@BOY_MANDATORY_LINES"], false);
        }

        static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                // Removes the selected row from the matrix and data source. If no row is selected,
                // the helper is given NoLineSelected as its message.
                eventForm.Matrixes[Matrix.Lines.Uid].Data.RemoveSelected(pVal, eventForm.DBDatasources["@BOY_MANDATORY_LINES"], true, SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Reads the value shown on screen, not the data source. A non-empty form type is looked up
        /// through TypeAndDescription, its description is written to U_BOY_DESC, and its default
        /// button, when known, is written to U_BOY_AUID.
        /// </summary>
        static void DisplayFormInfo(B1Form eventForm)
        {
            string formType = eventForm.Items[EditText.FormType].ItemValue;

            if (formType != String.Empty)
            {
                var formInfo = new TypeAndDescription(formType);
                eventForm.DBDatasources["@BOY_MANDATORY"].SetValue("U_BOY_DESC", formInfo.Description);
                if (formInfo.DefaultButton != null)
                {
                    eventForm.DBDatasources["@BOY_MANDATORY"].SetValue("U_BOY_AUID", formInfo.DefaultButton);
                }
                eventForm.Update();
            }
        }

        /// <summary>
        /// The user picks One, Multiple or Cancel. One imports a single XML file into this form.
        /// Multiple opens the import form. Cancel, or any other result, does nothing.
        /// </summary>
        static void Import(B1Form eventForm)
        {
            var importMode = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel);

            switch (importMode)
            {
                case MessageBoxButton.button1:
                    var filePath = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(SBO.UI.Dialogs.CommonDialogFilterTypes.Xml);
                    if (String.IsNullOrEmpty(filePath))
                        return;

                    // The form is reset to add mode before the file is checked, so an invalid file
                    // still leaves the form emptied.
                    if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                        B1MenuItem.ActivateMenuItem("1282"); //Reset the form before importing

                    if (ImportExportController.IsMandatoryFieldConfigFile(filePath))
                    {
                        ImportExportController.ImportFromXml(filePath, eventForm, Matrix.Lines.Uid);
                        ApplyColorPreview(eventForm);
                    }
                    else
                    {
                        Notification.MessageBox(String.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, Translation.MandatoryFieldsConfiguration));
                    }
                    break;
                case MessageBoxButton.button2:
                    ImportExportForm.OpenForm(ImportExportForm.ProcessModeEnum.ImportMultiple);
                    break;
            }
        }

        static void Export(B1Form eventForm)
        {
            // Flushing first makes sure matrix edits not yet written back are in the data source
            // that the export reads.
            eventForm.Matrixes[Matrix.Lines.Uid].FlushToDataSource();

            // The This option is offered only in OK or update mode, where a record is loaded.
            // Every other mode goes straight to exporting several configurations.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                //Show prompt
                var exportMode = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel);

                switch (exportMode)
                {
                    case MessageBoxButton.button1:
                        //Make suggestion for file name - Replace invalid characters with nothing as a suggestion.
                        string suggestionFileName = eventForm.EditTexts[EditText.FormType].ValueAsString + " - " + eventForm.EditTexts[EditText.Description].ValueAsString;
                        // Each character that Windows does not allow in file names becomes '_'.
                        // For example, "MyForm - A/B" becomes "MyForm - A_B".
                        foreach (char c in Path.GetInvalidFileNameChars())
                            suggestionFileName = suggestionFileName.Replace(c, '_');

                        var sfd = new SaveFileDialog {RestoreDirectory = true, Filter = SBO.UI.Dialogs.CommonDialogFunctions.GetFilter(SBO.UI.Dialogs.CommonDialogFilterTypes.Xml), FileName = suggestionFileName};

                        var chosenFileName = SBO.UI.Dialogs.SaveFileDialog.ChooseFile(sfd);
                        // An empty result means the dialog was cancelled, so no file is written.
                        if (chosenFileName.IsNotEmpty())
                        {
                            ImportExportController.ExportToXml(eventForm, chosenFileName);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.button2:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        /// <summary>
        /// Runs on the form where one of the checked menus was chosen. It looks up the
        /// configuration for that form type and the current user, and acts only when that
        /// configuration exists and CheckInAddMode is set. The configuration is rebuilt into a new
        /// object with the same values, and the result of CheckForMissingData becomes BubbleEvent,
        /// so missing data blocks the menu. When the check passes, the flag that EventMenu clears
        /// after the action is set.
        /// </summary>
        static void DoCheckOnMenuClick(B1MenuEvent pVal, B1Form eventForm)
        {
            string formType = eventForm.TypeEx;
            MandatoryFieldConfiguration config = ConfigurationController.GetConfigurations().GetConfigByFromType(formType, UserInformation.CurrentUser.Username);

            if (config != null)
            {
                if (config.CheckInAddMode)
                {
                    MandatoryFieldConfiguration newConfig = new MandatoryFieldConfiguration(config.Code, config.FormType, config.Description, config.AddUpdateItemUid, config.CheckInAddMode, config.CheckInUpdateMode, config.CheckInOkMode, config.Users, config.UserSetting, config.BackColor, config.ForeColor, config.Active, config.Category, config.CustomMessagePrefix, config.ShowMessageAs, config.MandatoryFields);
                    pVal.BubbleEvent = MandatoryFieldCheckController.CheckForMissingData(formType, eventForm, newConfig, true);

                    if (pVal.BubbleEvent)
                        MandatoryFieldCheckController.TriggerWarningHaveTakenCareOfBusiness = true;
                }
            }
        }

        /// <summary>
        /// Copies the loaded configuration into a new entry through ImportExportController, gives
        /// it a new code and disables menu 1287 on the copy. Any exception is shown to the user as
        /// a message box instead of being thrown.
        /// </summary>
        static void DuplicateConfiguration(B1Form eventForm)
        {
            try
            {
                ImportExportController.Duplicate(eventForm, Matrix.Lines.Uid);
                SetNewCode(eventForm);
                eventForm.EnableMenu("1287", false);
            }
            catch (Exception ex)
            {
                Notification.MessageBox("Error while duplicating data (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Writes the next code from ConfigurationController into the header Code field. Add,
        /// duplicate and the add-mode menu all call it, so every new record gets a fresh code.
        /// </summary>
        static void SetNewCode(B1Form eventForm)
        {
            eventForm.DBDatasources["@BOY_MANDATORY"].SetValue("Code", ConfigurationController.GetNextCode());
        }

        /// <summary>
        /// Reads the item and column UIDs that RightClickOnTheFlyController recorded on the parent
        /// form. It then works out a description and an empty value, and adds a line for them to a
        /// configuration. With no column UID the target is a plain item, and for a combo box its
        /// current selected value becomes the empty value. Matrix columns take their title as the
        /// description and, for combo columns, the row 1 value. Grid columns use their title and
        /// the selected value at row 0. Other item types keep the defaults.
        /// </summary>
        static void MakeMandatoryOnTheFly(B1Form parentForm)
        {
            B1MenuItem.RemoveMenuItem("BOY_MANDATORY_ADD");
            Notification.StatusbarWarning(Translation.PreparingDataPleaseWait);
            string emptyValue = String.Empty;
            // The placeholder "<...>" is used when no linked label or column title is found.
            string description = string.Format("<{0}>", Translation.PleaseProvideADescription);
            if (RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid == String.Empty)
            {
                if (parentForm.Items[RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid].Type == BoFormItemTypes.it_COMBO_BOX)
                {
                    emptyValue = parentForm.ComboBoxes[RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid].SelectedValue;
                }
                description = OnTheFlyFindDescriptionForItem(parentForm, description);
            }
            else
            {
                BoFormItemTypes itemType = parentForm.Items[RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid].Type;

                if (itemType == BoFormItemTypes.it_MATRIX)
                {
                    var grid = parentForm.Matrixes[RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid];

                    description = grid.Columns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].TitleObject.Caption;

                    if (grid.Columns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].Type == BoFormItemTypes.it_COMBO_BOX)
                    {
                        emptyValue = grid.Columns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].GetValueAsString(1);
                    }
                }
                else if (itemType == BoFormItemTypes.it_GRID)
                {
                    var grid = parentForm.Grids[RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid];

                    description = grid.Columns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].TitleObject.Caption;

                    if (grid.Columns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].Type == BoGridColumnType.gct_ComboBox)
                    {
                        emptyValue = grid.ComboBoxColumns[RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid].GetSelectedValue(0).Value;
                    }
                }
            }

            AddOnTheFlyToConfiguration(parentForm, emptyValue, description);

            Notification.StatusbarSuccess(Translation.MandatoryFieldsConfigurationReadyToBeSaved);

            // Both recorded UIDs are cleared at the end, so the next right-click must set them
            // again.
            RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid = String.Empty;
            RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid = String.Empty;
        }

        /// <summary>
        /// Looks for an existing configuration for the parent form type and the current user. It
        /// always opens a new configuration form, then either loads and extends the matching
        /// configuration or fills a new one.
        /// </summary>
        static void AddOnTheFlyToConfiguration(B1Form parentForm, string emptyValue, string description)
        {
            string currentCode = string.Empty;
            string typeToMakeMandatory = parentForm.TypeEx;
            MandatoryFieldConfiguration currentConfiguration = ConfigurationController.GetConfigurations().GetConfigByFromType(typeToMakeMandatory, UserInformation.CurrentUser.Username);

            if (currentConfiguration != null)
            {
                currentCode = currentConfiguration.Code;
            }

            B1Form eventForm = OpenForm(string.Empty);

            if (currentCode != string.Empty)
            {
                AddOnTheFlyToExistingConfiguration(emptyValue, description, eventForm, currentCode, typeToMakeMandatory);
            }
            else
            {
                AddOnTheFlyToNewConfiguration(parentForm, emptyValue, description, eventForm, typeToMakeMandatory);
            }
        }

        /// <summary>
        /// Scans every item on the parent form for a static text whose LinkTo is the target item,
        /// and takes its caption. The loop does not stop at a match, so the last linked label wins.
        /// If none is found, the description passed in is returned unchanged.
        /// </summary>
        static string OnTheFlyFindDescriptionForItem(B1Form parentForm, string description)
        {
            //Try and find the static text to this field
            for (int i = 0; i < parentForm.Items.Count; i++)
            {
                B1Item item = parentForm.Items[i];
                if (item.Type == BoFormItemTypes.it_STATIC)
                {
                    if (((IItem) item.InnerItem).LinkTo == RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid)
                    {
                        description = parentForm.StaticTexts[item.UniqueID].Caption;
                    }
                }
            }
            return description;
        }

        /// <summary>
        /// Puts the new form into add mode and fills the header from the parent form. System forms
        /// take their description (cut to 50 characters) and default button from
        /// TypeAndDescription, using "1" when no default button is known. Other forms use their
        /// title and DefButton. The target is then written to the last line.
        /// </summary>
        static void AddOnTheFlyToNewConfiguration(B1Form parentForm, string emptyValue, string description, B1Form f, string formTypeToMakeMandatory)
        {
            //Try and glue standard form header to it
            B1MenuItem.ActivateMenuItem("1282");
            var formInfo = new TypeAndDescription(parentForm.TypeEx);
            f.EditTexts[EditText.FormType].ValueAsString = parentForm.TypeEx;
            if (parentForm.IsSystem)
            {
                f.EditTexts[EditText.Description].ValueAsString = StringHelper.ShortenString(formInfo.Description, 50);
                f.EditTexts[EditText.AddUpdateUid].ValueAsString = (formInfo.DefaultButton ?? "1");
            }
            else
            {
                f.EditTexts[EditText.Description].ValueAsString = StringHelper.ShortenString(parentForm.Title, 50);
                f.EditTexts[EditText.AddUpdateUid].ValueAsString = parentForm.DefButton;
            }

            //Add the line
            B1DBDatasource lines = f.DBDatasources["@BOY_MANDATORY_LINES"];
            // If the first row is still blank, it is reused. Otherwise a record is inserted first.
            // For example, with one blank row Size is 1 and off is 0, and with one filled row the
            // insert makes Size 2 and off 1.
            if (lines.GetValueAsString("U_BOY_UID", 0) != string.Empty)
            {
                lines.InsertRecord();
            }
            int off = lines.Size - 1;

            lines.SetValue("U_BOY_UID", off, RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid);
            lines.SetValue("U_BOY_COL", off, RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid);
            lines.SetValue("U_BOY_DESC", off, description);
            lines.SetValue("U_BOY_EMPT", off, emptyValue);

            // The ignore-last-row flag comes from ShouldIgnoreLastLine and is stored per line in
            // U_BOY_ILR.
            bool ignoreLastLine = ShouldIgnoreLastLine(formTypeToMakeMandatory, RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid);

            lines.SetValue("U_BOY_ILR", off, ignoreLastLine);

            // Reloading the matrix makes the rows written straight to the data source visible.
            f.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
        }

        /// <summary>
        /// Loads the configuration by typing its code and pressing "1", as OpenForm does in find
        /// mode. It then searches the loaded lines for a row with the same item UID and the same
        /// column UID. Only when neither matches is a line appended and the form switched to update
        /// so the user can save it. Otherwise a message says nothing was done.
        /// </summary>
        static void AddOnTheFlyToExistingConfiguration(string emptyValue, string description, B1Form f, string codeToUse, string formTypeToMakeMandatory)
        {
            f.EditTexts[EditText.Code].ValueAsString = codeToUse;
            f.Buttons["1"].Click();

            //Check the lines (if allready exist - then notify no need to do anything)
            B1DBDatasource lines = f.DBDatasources["@BOY_MANDATORY_LINES"];

            bool configurationExistAllready = false;
            int i = 0;

            // The search stops at the first row where both UIDs match. A row for item X with no
            // column does not match a request for item X with a column, and the reverse is also
            // true.
            while (!configurationExistAllready && i < lines.Size)
            {
                string itemUid = lines.GetValueAsString("U_BOY_UID", i);
                string colUid = lines.GetValueAsString("U_BOY_COL", i);
                if (itemUid == RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid && colUid == RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid)
                {
                    configurationExistAllready = true;
                }
                else
                {
                    i++;
                }
            }

            if (configurationExistAllready == false)
            {
                //Add the line
                if (lines.GetValueAsString("U_BOY_UID", 0) != string.Empty)
                {
                    lines.InsertRecord();
                }
                int off = lines.Size - 1;
                lines.SetValue("U_BOY_UID", off, RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid);
                lines.SetValue("U_BOY_COL", off, RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid);
                lines.SetValue("U_BOY_DESC", off, description);
                lines.SetValue("U_BOY_EMPT", off, emptyValue);

                bool ignoreLastLine = ShouldIgnoreLastLine(formTypeToMakeMandatory, RightClickOnTheFlyController.MakeMandatoryOntheFlyItemUid);

                lines.SetValue("U_BOY_ILR", off, ignoreLastLine);

                f.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
                f.SwitchToUpdate();
            }
            else
            {
                // The message names a column when a column UID was recorded and an item otherwise.
                Notification.MessageBox(RightClickOnTheFlyController.MakeMandatoryOntheFlyColUid != string.Empty ? Translation.TheChosenColumnWasAllreadyMandatorySoNoActionWasTaken : Translation.TheChosenItemWasAllreadyMandatorySoNoActionWasTaken);
            }
        }

        /// <summary>
        /// Returns true in every case except two item UIDs on form type "134", for which the last
        /// matrix row is checked as well.
        /// </summary>
        static bool ShouldIgnoreLastLine(string formTypeToMakeMandatory, string itemUidToMakeMandatory)
        {
            bool ignoreLastLine = true;

            if (formTypeToMakeMandatory == "134")
            {
                if (itemUidToMakeMandatory == "178" || itemUidToMakeMandatory == "107")
                {
                    ignoreLastLine = false;
                }
            }
            return ignoreLastLine;
        }

        /// <summary>
        /// Points the help button at this form's help topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            e.TopicId = "MandatoryFieldsConfiguration";
        }
    }
}
