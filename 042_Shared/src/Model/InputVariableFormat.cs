/*
 * Holds a raw variables string together with a title; both are set only by the constructor.
 */
namespace Shared.Model
{
    public class InputVariableFormat
    {
        public string VariablesRawFormat { get; private set; }

        public string Title { get; private set; }

        public InputVariableFormat(string variablesRawFormat, string title)
        {
            VariablesRawFormat = variablesRawFormat;
            Title = title;
        }
    }
}
