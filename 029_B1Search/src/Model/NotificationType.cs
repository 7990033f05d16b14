/*
 * Kinds of notification: success, warning, error, or clearing a shown one.
 */
namespace B1Search.Model
{
    public enum NotificationType
    {
        Success = 1,
        Warning = 2,
        Error = 3,
        Clear = 4
    }
}
