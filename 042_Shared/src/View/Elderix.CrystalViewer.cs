/*
 * Carries the parent form UID and an optional, settable parameter to CrystalViewer Email handlers.
 */
namespace Shared.View
{
    public class EmailEventArgs
    {
        public string ParentFormUid { get; private set; }
        public object Parameter { get; set; }

        public EmailEventArgs(string parentFormUid, object parameter)
        {
            ParentFormUid = parentFormUid;
            Parameter = parameter;
        }
    }
}
