/*
 * Edits one of the exporter's three template texts in a separate form. OpenForm gets the layout
 * from DesignForm and stores the calling form's UID and the section (header, body or footer). It
 * then copies that template from the caller's @BOY_41_FUNCTIONS data source into a long-text
 * field. When OK is pressed, AddDataBack writes the edited text into the same column of the
 * caller, moves the caller from OK mode into update mode, and closes the editor.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.QuariFen.LRF;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace UniversalFunctions.Functions.FileExporter.View
{
    internal class TemplateSourceForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_FE_TSF";

        private struct EditText
        {
            public const string Template = "BOY_5";
        }

        private struct Buttons
        {
            public const string Ok = "BOY_10";
        }

        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_1";
            public const string SourceDataType = "BOY_9";
            public const string Template = "BOY_2";
        }

        /// <summary>
        /// The integer is kept in the SourceDataType user data source and picks the column: 1
        /// header template, 2 body, 3 footer.
        /// </summary>
        public enum SourceDataType
        {
            Header = 1,
            Body = 2,
            Footer = 3
        }

        public TemplateSourceForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// The base handler runs first. After that, only OK presses on this form type are handled
        /// here; the Cancel button gets no handling in this class.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Item events
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(Buttons.Ok))
            {
                AddDataBack(eventForm);
            }
        }

        /// <summary>
        /// Reads back what OpenForm stored: the caller's UID and the section number. If the caller
        /// has been closed in the meantime, nothing is written and this form stays open. Both forms
        /// are frozen while the value is set and unfrozen before this form closes.
        /// </summary>
        public static void AddDataBack(B1Form eventForm)
        {
            var targetFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            var parentFormType = (SourceDataType)eventForm.UserDatasources[Userdatasource.SourceDataType].ValueAsInteger;

            if (B1Form.IsFormOpen(targetFormUid, false))
            {
                eventForm.Freeze();
                var parentForm = B1Form.GetForm(targetFormUid);
                parentForm.Freeze();
                B1DBDatasource dbds = parentForm.DBDatasources["@BOY_41_FUNCTIONS"];
                var data = eventForm.UserDatasources[Userdatasource.Template].ValueAsString;
                switch (parentFormType)
                {
                    case SourceDataType.Header:
                        dbds.SetValue("U_BOY_FE_HTEMPLATE", data);
                        break;
                    case SourceDataType.Body:
                        dbds.SetValue("U_BOY_FE_BTEMPLATE", data);
                        break;
                    case SourceDataType.Footer:
                        dbds.SetValue("U_BOY_FE_FTEMPLATE", data);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // A form in OK mode is moved to update mode after the template changes; a form in
                // any other mode is left as it is.
                if (parentForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    parentForm.SwitchToUpdate();
                }

                parentForm.UnFreeze();
                eventForm.UnFreeze();
                eventForm.Close();
            }
        }

        /// <summary>
        /// The section picks which template column is copied in. The finally block unfreezes the
        /// new form even when an unknown section throws.
        /// </summary>
        public static void OpenForm(B1Form parentForm, SourceDataType sourceDataType)
        {
            var frm = DesignForm();

            try
            {
                frm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                frm.UserDatasources[Userdatasource.SourceDataType].ValueAsInteger = Convert.ToInt32(sourceDataType);
                B1DBDatasource dbds = parentForm.DBDatasources["@BOY_41_FUNCTIONS"];
                string data;
                switch (sourceDataType)
                {
                    case SourceDataType.Header:
                        data = dbds.GetValueAsString("U_BOY_FE_HTEMPLATE");
                        break;
                    case SourceDataType.Body:
                        data = dbds.GetValueAsString("U_BOY_FE_BTEMPLATE");
                        break;
                    case SourceDataType.Footer:
                        data = dbds.GetValueAsString("U_BOY_FE_FTEMPLATE");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("sourceDataType");
                }
                frm.UserDatasources[Userdatasource.Template].ValueAsString = data;
            }
            finally
            {
                frm.UnFreeze();
            }
        }

        /// <summary>
        /// When GetFromXml returns null, the form is built in code and SaveToXML is called once the
        /// layout is complete.
        /// </summary>
        private static B1Form DesignForm()
        {
            var result = B1Form.GetFromXml(FormType);
            if (result == null)
            {
                // In the 745 by 450 form, a 713-wide text area moved to (5,5) spans x from 5 to
                // 718.
                const int editDefaultWidth = 713;
                const int editDefaultHeight = 365;
                result = new B1Form(LRF.Translation.Template, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 745, 450, false);
                result.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                result.UserDatasources.Add(Userdatasource.Template, BoDataType.dt_LONG_TEXT);
                result.UserDatasources.Add(Userdatasource.SourceDataType, BoDataType.dt_SHORT_NUMBER);
                {
                    var item = result.EditTexts.AddTextArea(EditText.Template, LRF.Translation.Template,
                                                            Userdatasource.Template, editDefaultWidth, editDefaultHeight, true);
                    item.Move(5, 5);
                }
                result.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                result.Buttons.AddCancel();
                result.AddSupportForHebrewLanguage();
                result.SaveToXML();
            }
            return result;
        }

        #region HelpClasses
        /// <summary>
        /// The base handler runs first and TopicId is then overwritten, so this form's topic
        /// replaces whatever the base set.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "UnivFuncFileExpoUFFE";
        }
        #endregion
    }
} 
