using System.Text;

namespace B1TimeTask
{
    /// <summary>
    /// Outcome of a check or save: successful until an error message is added.
    /// </summary>
    public class ValidationResult
    {
        private readonly StringBuilder _errors = new StringBuilder();

        public bool Success
        {
            get { return _errors.Length == 0; }
        }

        /// <summary>
        /// The error messages, one per line.
        /// </summary>
        public string ErrorString
        {
            get { return _errors.ToString(); }
        }

        public void AddErrorMessage(string message)
        {
            _errors.AppendLine(message);
        }

        public void AddErrorMessageFormat(string format, params object[] args)
        {
            _errors.AppendLine(string.Format(format, args));
        }
    }
}
