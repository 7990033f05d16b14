/*
 * Collects validation errors. A result starts successful with an empty message, and each
 * AddErrorMessage call marks it failed and appends the message as a new line. ErrorMessage returns
 * the collected lines prefixed with the translated error label and a colon.
 */
using System.Text;
using B1DocumentManager.LRF;

namespace B1DocumentManager.Model
{
    public class ValidationResultBase
    {
        protected StringBuilder ErrorBuilder;

        #region Constructors

        protected ValidationResultBase()
        {
            Success = true;
            ErrorBuilder = new StringBuilder();
        }

        #endregion Constructors

        #region Properties

        public bool Success { get; protected set; }

        public string ErrorMessage
        {
            get
            {
                ErrorBuilder.Insert(0, Translation.Error + ": ");
                return ErrorBuilder.ToString();
            }
        }

        #endregion Properties

        public void AddErrorMessage(string message)
        {
            Success = false;
            ErrorBuilder.AppendLine(message);
        }
    }
}
