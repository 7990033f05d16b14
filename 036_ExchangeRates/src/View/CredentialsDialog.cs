/*
 * Small dialog for entering a user name that is written back into the @BOY_EXCHANGE_CONFIG data
 * source of the configuration form that opened it. OpenForm stores the parent form's UniqueID and
 * the current name in user data sources. Pressing item "1" in update mode copies the name to the
 * parent, puts the parent into update mode and closes the dialog.
 */
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using ExchangeRates.LRF;

namespace ExchangeRates.View
{
    public class CredentialsDialog : ModuleFormAdapter
    {
        private struct EditText
        {
            public const string Username = "BOY_E1";
        }

        private struct UserdataSource
        {
            public const string Username = "BOY_U1";

            public const string ParentForm = "BOY_U2";
        }

        private struct StaticText
        {
            public const string Username = "BOY_S1";
        }

        public const string FormType = "BOY_EXCHANGE_CRE";

        public CredentialsDialog(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Pressed))
            {
                UpdateConfiguration(pVal, eventForm);
            }
        }

        /// <summary>
        /// Looks the parent up by the stored UniqueID; if the parent cannot be found or written,
        /// the exception is caught and ignored and the dialog still closes. Switching an OK-mode
        /// parent to update mode is what lets the parent's own save path store the new name.
        /// </summary>
        private void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                string parentFormId = eventForm.UserDatasources[UserdataSource.ParentForm].ValueAsString;
                string userName = eventForm.UserDatasources[UserdataSource.Username].ValueAsString;
                try
                {
                    B1Form parentForm = B1Form.GetForm(parentFormId);
                    parentForm.DBDatasources["@BOY_EXCHANGE_CONFIG"].SetValue("U_BOY_USER", userName);
                    if (parentForm.Mode == BoFormMode.fm_OK_MODE)
                        parentForm.SwitchToUpdate();
                }
                catch { }
            }
            eventForm.Close();
        }

        /// <summary>
        /// Only fills values; the dialog writes nothing to the parent until its own item "1" is
        /// pressed.
        /// </summary>
        public static void OpenForm(string parentForm, string userName)
        {
            B1Form f = DesignForm();

            using (f.Freeze())
            {
                f.UserDatasources[UserdataSource.ParentForm].ValueAsString = parentForm;
                f.UserDatasources[UserdataSource.Username].ValueAsString = userName;
                f.Centrer();
            }
        }

        /// <summary>
        /// Reuses the saved XML definition when present, else builds the fixed 250 by 90 form with
        /// one label and edit field and saves it.
        /// </summary>
        public static B1Form DesignForm()
        {
            B1Form f = B1Form.GetFromXml(FormType);

            if (f == null)
            {
                f = new B1Form(Translation.Credentials, FormType, BoFormBorderStyle.fbs_Fixed, 250, 90, true);

                 f.UserDatasources.Add(UserdataSource.Username, BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(UserdataSource.ParentForm, BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText staticTextUsername = f.StaticTexts.Add(StaticText.Username, SboTranslation.Username, 60);
                B1EditText editTextUsername = f.EditTexts.Add(EditText.Username, SboTranslation.Username, UserdataSource.Username);

                staticTextUsername.Move(5, 5);
                editTextUsername.PlaceRightTo(staticTextUsername);

                f.AddSupportForHebrewLanguage();
                f.SaveToXML();
            }
            return f;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "ExchangeRatesConfiguration";
        }
    }
}
