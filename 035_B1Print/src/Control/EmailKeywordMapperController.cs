using System.Text.RegularExpressions;
using SBO.DataAccess;
using SBO.Enviroment;

namespace B1Print.Control
{
    /// <summary>
    /// The last keyword step of a text (subject, body, recipients): keywords that stand for e-mail
    /// addresses of the client, filled only when the text names them.
    /// </summary>
    public static class EmailKeywordMapperController
    {
        /// <summary>Stands for the e-mail address of the client user running the action.</summary>
        public const string UserEmailKeyword = "$[USER_EMAIL]";

        public static string ReplaceEmailKeywords(string input)
        {
            if (string.IsNullOrEmpty(input) || input.IndexOf(UserEmailKeyword, System.StringComparison.OrdinalIgnoreCase) < 0)
            {
                return input;
            }

            IDataLayerCommand command = new DataLayerCommand("SELECT E_Mail FROM OUSR WHERE USER_CODE = @user");
            command.AddParameter("@user", UserInformation.CurrentUser.Username);
            string email = string.Empty;
            foreach (IDataLayerReaderRow row in DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command).Rows)
            {
                email = row.GetValueAsString(0);
                break;
            }
            return Regex.Replace(input, Regex.Escape(UserEmailKeyword), (email ?? string.Empty).Replace("$", "$$"), RegexOptions.IgnoreCase);
        }
    }
}
