/*
 * An immutable name and message pair describing a failed security check.
 */
namespace alsaNia.Shared.Model
{
    public class SecurityCheckErrorResponse
    {
        public string Name { get; }
        public string Message { get; }

        public SecurityCheckErrorResponse(string name, string message)
        {
            Name = name;
            Message = message;
        }
    }
}
