using System;
using B1Print.Control;

namespace B1Print.View
{
    public partial class ExchangeCredentialsForm
    {
        /// <summary>
        /// OK: an empty username shows the message and keeps the form open; otherwise the login is
        /// stored for the current Windows and client user and this Exchange configuration, the form
        /// closes, and the next action still lacking a login (if any) asks again.
        /// </summary>
        private void SaveCredentialsIfOk()
        {
            string username = UserDatasourceUserName.ValueAsString;
            if (string.IsNullOrWhiteSpace(username))
            {
                StaticTextMessage.Visible = true;
                return;
            }

            _credentials.Code = string.IsNullOrEmpty(_credentials.Code) ? Guid.NewGuid().ToString("N").Substring(0, 20) : _credentials.Code;
            _credentials.Name = _credentials.Code;
            _credentials.ExchangeUserName = username;
            _credentials.ExchangePassword = UserDatasourcePassword.ValueAsString;
            PersonalExchangeCredentialsController.AddOrUpdatePersonalExchangeCredentials(_credentials);

            Close();
            PersonalExchangeCredentialsController.CredentialsIsNeeded();
        }
    }
}
