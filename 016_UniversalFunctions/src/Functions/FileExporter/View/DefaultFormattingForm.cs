/*
 * Edits the File Exporter's default number and date formatting for a parent configuration form.
 * OpenForm builds or reloads the layout through DesignForm, keeps the parent's unique ID in a
 * hidden user datasource, and copies the parent's four formatting fields into this form's user
 * datasources. The user edits those values, and each Blank button overwrites its separator with
 * the text "BLANK". OK runs AddDataBack, which writes the four values into the parent's
 * "@BOY_41_FUNCTIONS" datasource, marks the parent as changed and closes this form. The class
 * instance holds no state; every value passes through the form's user datasources.
 */
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;

namespace UniversalFunctions.Functions.FileExporter.View
{
    public class DefaultFormattingForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type under which the layout is cached as XML and by which item events are filtered.
        /// </summary>
        public const string FormType = "BOY_41_FE_DFF";

        public DefaultFormattingForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Dispatches item presses for this form type: OK copies the values back to the parent, and
        /// each Blank button fills its separator field.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // The handler acts only on events whose form type is this one.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Ok))
                {
                    AddDataBack(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.BlankNumberGroupSeparator))
                {
                    // Writes the literal text "BLANK" into the group separator field instead of
                    // leaving it empty; AddDataBack passes it to the parent unchanged.
                    eventForm.UserDatasources[Userdatasource.NumberGroupSeparator].
                        ValueAsString = "BLANK";
                }
                else if (pVal.IsItemPressed(Buttons.BlankNumberDecimalSeparator))
                {
                    eventForm.UserDatasources[Userdatasource.NumberDecimalSeparator].
                        ValueAsString = "BLANK";
                }
            }
        }


        /// <summary>
        /// Add back to parentform
        /// </summary>
        /// <param name="eventForm"></param>
        public static void AddDataBack(B1Form eventForm)
        {
            // The parent is found only through the unique ID stored by OpenForm. If that form has
            // been closed, nothing is written and this form stays open.
            string parentFormUniqueId = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            if (B1Form.IsFormOpen(parentFormUniqueId, false))
            {
                // Both forms are frozen while the values move across, so neither redraws after
                // each field. They are unfrozen in reverse order before this form closes.
                eventForm.Freeze();

                B1Form backForm = B1Form.GetForm(parentFormUniqueId);

                backForm.Freeze();

                string numberGroupSeparator = eventForm.UserDatasources[Userdatasource.NumberGroupSeparator].
                    ValueAsString;
                string numberDecimalSeparator = eventForm.UserDatasources[Userdatasource.NumberDecimalSeparator].
                    ValueAsString;
                // Decimal digits travel as an integer, unlike the three text fields.
                int numberDecimalDigits = eventForm.UserDatasources[Userdatasource.NumberDecimalDigits].
                    ValueAsInteger;
                string dateTimeFormat = eventForm.UserDatasources[Userdatasource.DateTimeFormat].
                    ValueAsString;
        
                // Writes into the same four parent fields that OpenForm read from, so OK with no
                // edits writes back the values that were loaded.
                var configurationDataTable = backForm.DBDatasources["@BOY_41_FUNCTIONS"];
                configurationDataTable.SetValue("U_BOY_FE_FORNGS", 
                    numberGroupSeparator);
                configurationDataTable.SetValue("U_BOY_FE_FORNDS", 
                    numberDecimalSeparator);
                configurationDataTable.SetValue("U_BOY_FE_FORNDD", 
                    numberDecimalDigits);
                configurationDataTable.SetValue("U_BOY_FE_FORDTF", 
                    dateTimeFormat);

                // Moving an unchanged parent from OK mode to update mode marks it as modified so
                // the new values can be saved; a parent in any other mode is left as it is.
                if (backForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
                {
                    backForm.SwitchToUpdate();
                }

                backForm.UnFreeze();

                eventForm.UnFreeze();

                eventForm.Close();
            }
        }

        /// <summary>
        /// Create and open this form
        /// </summary>
        public static void OpenForm(B1Form parentForm)
        {
            // DesignForm returns the form either loaded from the cached XML or freshly built.
            var form = DesignForm();

            try
            {
                // The parent ID is stored on the form itself because AddDataBack is static and
                // receives only the event form, so the link to the parent has to travel with the
                // form.
                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;

                // Seeds the fields from the parent's current configuration, so the user edits the
                // existing values instead of starting blank.
                var configurationDataTable = parentForm.DBDatasources["@BOY_41_FUNCTIONS"];
                form.UserDatasources[Userdatasource.NumberGroupSeparator].ValueAsString =
                    configurationDataTable.GetValueAsString("U_BOY_FE_FORNGS");
                form.UserDatasources[Userdatasource.NumberDecimalSeparator].ValueAsString =
                    configurationDataTable.GetValueAsString("U_BOY_FE_FORNDS");
                form.UserDatasources[Userdatasource.NumberDecimalDigits].ValueAsInteger =
                    configurationDataTable.GetValueAsInteger("U_BOY_FE_FORNDD");
                form.UserDatasources[Userdatasource.DateTimeFormat].ValueAsString =
                    configurationDataTable.GetValueAsString("U_BOY_FE_FORDTF");
            }
            finally
            {
                // Unfreezing in finally keeps the form usable even if reading a parent field
                // throws.
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Builds the layout only once. When no saved XML exists for FormType, it creates the
        /// datasources and items, then saves them so later calls load them from XML.
        /// </summary>
        private static B1Form DesignForm()
        {
            // Width of each Blank button. A separator edit box of 99 plus this 40 gives 139, close
            // to the 140 used for the other two edit boxes.
            const int blankButtonsWidth = 40;

            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(LRF.Translation.DefaultFormatting, FormType,
                    SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 300, 135, false);

                // The parent unique ID field allows 254 characters, each separator field 30 and
                // the date format 50.
                form.UserDatasources.Add(Userdatasource.ParentFormUid, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.NumberGroupSeparator, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(Userdatasource.NumberDecimalSeparator, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(Userdatasource.DateTimeFormat, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(Userdatasource.NumberDecimalDigits, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);

                var numberDecimalSeparaterStaticText = form.StaticTexts.Add(StaticTexts.NumberDecimalSeparator,
                    LRF.Translation.DecimalSeparator, 120);
                var numberGroupSeparaterStaticText = form.StaticTexts.Add(StaticTexts.NumberGroupSeparator,
                    LRF.Translation.GroupSeparator, 120);
                var numberDecimalDigitsStaticText = form.StaticTexts.Add(StaticTexts.NumberDecimalDigits,
                    LRF.Translation.DecimalDigits, 120);
                var dateTimeFormatStaticText = form.StaticTexts.Add(StaticTexts.DateTimeFormat,
                    LRF.Translation.DateFormat, 120);

                var numberDecimalSeparaterEditText = form.EditTexts.Add(EditTexts.NumberDecimalSeparator,
                    LRF.Translation.DecimalSeparator, Userdatasource.NumberDecimalSeparator, 99);
                var numberGroupSeparaterEditText = form.EditTexts.Add(EditTexts.NumberGroupSeparator,
                    LRF.Translation.GroupSeparator, Userdatasource.NumberGroupSeparator, 99);
                var numberDecimalDigitsEditText = form.EditTexts.Add(EditTexts.NumberDecimalDigits,
                    LRF.Translation.DecimalDigits, Userdatasource.NumberDecimalDigits, 140);
                var dateTimeFormatEditText = form.EditTexts.Add(EditTexts.DateTimeFormat,
                    LRF.Translation.DateFormat, Userdatasource.DateTimeFormat, 140);

                var blankNumberDecimalSeparatorButton = form.Buttons.Add(Buttons.BlankNumberDecimalSeparator,
                    LRF.Translation.Blank, blankButtonsWidth, 14);

                var blankNumberGroupSeparatorButton = form.Buttons.Add(Buttons.BlankNumberGroupSeparator,
                    LRF.Translation.Blank, blankButtonsWidth, 14);

                // The first label is anchored at (5, 5) before PlaceItems arranges all eight
                // items, which are passed as label and edit box pairs.
                numberDecimalSeparaterStaticText.Move(5, 5);
                form.PlaceItems(2, true, numberDecimalSeparaterStaticText, numberDecimalSeparaterEditText,
                    numberGroupSeparaterStaticText, numberGroupSeparaterEditText, numberDecimalDigitsStaticText,
                    numberDecimalDigitsEditText, dateTimeFormatStaticText, dateTimeFormatEditText);
                // The Blank buttons are placed after PlaceItems so they sit beside the final
                // positions of their edit boxes.
                blankNumberDecimalSeparatorButton.PlaceRightTo(numberDecimalSeparaterEditText);
                blankNumberGroupSeparatorButton.PlaceRightTo(numberGroupSeparaterEditText);

                form.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();

                // Saving the layout lets the next GetFromXml call return it without rebuilding.
                form.SaveToXML();
            }
            return form;
        }



        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            // The topic is set after the base handler, so this value is the one left on the event
            // args.
            e.TopicId = "UnivFuncFileExpoUFFE";
        }


        private struct Buttons
        {
            public const string Ok = "BOY_1";
            public const string BlankNumberGroupSeparator = "BOY_B1";
            public const string BlankNumberDecimalSeparator = "BOY_B2";
        }

        private struct EditTexts
        {
            public const string NumberGroupSeparator = "BOY_7";
            public const string NumberDecimalSeparator = "BOY_8";
            public const string NumberDecimalDigits = "BOY_9";
            public const string DateTimeFormat = "BOY_10";
        }

        private struct StaticTexts
        {
            public const string NumberGroupSeparator = "BOY_11";
            public const string NumberDecimalSeparator = "BOY_12";
            public const string NumberDecimalDigits = "BOY_13";
            public const string DateTimeFormat = "BOY_14";
        }

        /// <summary>
        /// Hidden fields that carry the parent ID and the four formatting values between OpenForm,
        /// the Blank buttons and AddDataBack.
        /// </summary>
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_2";
            public const string NumberGroupSeparator = "BOY_3";
            public const string NumberDecimalSeparator = "BOY_4";
            public const string NumberDecimalDigits = "BOY_5";
            public const string DateTimeFormat = "BOY_6";
        }
    }
}
