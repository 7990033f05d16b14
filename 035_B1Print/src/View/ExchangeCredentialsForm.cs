/*
 * Builds a small fixed dialog with no title bar that asks for a username and password for the
 * Exchange configuration named in its title. The dialog also holds a maroon error line that starts
 * hidden. The constructor stores the credentials and form information, builds the layout through
 * DesignForm, then sets the title inside Freeze. EventItem sends Ok presses to SaveCredentialsIfOk
 * and closes the form on Cancel. The private properties give typed access to the two user
 * datasources and the message text.
 */
using System.Drawing;
using B1Print.IXVONIX;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    [B1Form(FormType, B1EventTypes.Click)]
    public partial class ExchangeCredentialsForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// The title reads ReportAction.ReportActionEmail.ExchangeConfiguration.Name from this
        /// object, so every link in that chain must be non-null when the form is constructed.
        /// </summary>
        private readonly PersonalCredentialsFormInformation _personalCredentialsFormInformation;
        private readonly PersonalExchangeCredentials _credentials;

        private const string FormType = "BOY_85_EXCCRE";

        public ExchangeCredentialsForm(PersonalExchangeCredentials credentials, PersonalCredentialsFormInformation personalCredentialsFormInformation)
            : base(Translation.ExchangeCredentials, BoFormBorderStyle.fbs_FixedNoTitle, 300, 150)
        {
            _personalCredentialsFormInformation = personalCredentialsFormInformation;
            _credentials = credentials;

            DesignForm();
            using (Freeze())
            {
                Title = string.Format("Exchange Credentials: {0}", _personalCredentialsFormInformation.ReportAction.ReportActionEmail.ExchangeConfiguration.Name);
            }
        }

        private void DesignForm()
        {
            // Returns early when LoadedFromXml reports a stored layout, so the datasources and
            // items below are created only when no layout is stored; SaveToXML at the end stores
            // the layout.
            if (LoadedFromXml())
            {
                return;
            }

            // Each value is short text of up to 254 characters, and the edit texts below bind to
            // these datasource IDs.
            UserDatasources.Add(UserDatasource.UserName, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserDatasource.Password, BoDataType.dt_SHORT_TEXT, 254);

            var staticTextUsername = StaticTexts.Add(StaticText.UserName, SboTranslation.Username, 80);
            var staticTextPassword = StaticTexts.Add(StaticText.Password, SboTranslation.Password, 80);

            var staticTextMessage = StaticTexts.Add(StaticText.Message, Translation.YourUsernameOrPasswordIsInvalidTryAgain, 300);
            staticTextMessage.ForeColorEx = Color.Maroon;
            // The message starts hidden; StaticTextMessage gives access to it so it can be shown
            // later.
            staticTextMessage.Visible = false;

            var userNameTextBox = EditTexts.Add(EditText.UserName, SboTranslation.Username, UserDatasource.UserName, 180);
            var passwordTextbox = EditTexts.Add(EditText.Password, SboTranslation.Password, UserDatasource.Password, 180);

            passwordTextbox.IsPassword = true;
            Buttons.AddOk(Button.Ok, SboTranslation.Ok);
            Buttons.AddCancel(Button.Cancel, SboTranslation.Cancel);

            // The first label is anchored at (5,5) before PlaceItems arranges the label and
            // text-box pairs, and the message line is then placed 10 below the password label.
            staticTextUsername.Move(5, 5);

            PlaceItems(
                2,
                true,
                15,
                5,
                staticTextUsername, userNameTextBox,
                staticTextPassword, passwordTextbox);

            staticTextMessage.PlaceBelow(staticTextPassword, 10);

            // Tab order starts at index 0 with the username box, then moves to the password box.
            SetTabOrder(0, userNameTextBox, passwordTextbox);

            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        private B1UserDatasource UserDatasourceUserName { get { return UserDatasources[UserDatasource.UserName]; } }
        private B1UserDatasource UserDatasourcePassword { get { return UserDatasources[UserDatasource.Password]; } }
        private B1StaticText StaticTextMessage { get { return StaticTexts[StaticText.Message]; } }


        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // Base handling runs first, and only these two button presses are acted on here.
            if (pVal.IsItemPressed(Button.Ok))
            {
                SaveCredentialsIfOk();
            }
            else if (pVal.IsItemPressed(Button.Cancel))
            {
                Close();
            }
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "B1PrintPersonalExchange";
        }

        private struct Button
        {
            public const string Ok = "BOY_B1";
            public const string Cancel = "BOY_B2";
        }

        private struct EditText
        {
            public const string UserName = "BOY_E1";
            public const string Password = "BOY_E2";
        }

        private struct StaticText
        {
            public const string UserName = "BOY_S1";
            public const string Password = "BOY_S2";
            public const string Message = "BOY_S3";
        }

        private struct UserDatasource
        {
            public const string UserName = "BOY_U1";
            public const string Password = "BOY_U2";
        }
    }
}
