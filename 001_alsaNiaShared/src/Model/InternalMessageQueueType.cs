/*
 * Error is 1 and Message is implicitly 2; an unset value of 0 names neither.
 */
namespace alsaNia.Shared.Model
{
    public enum InternalMessageQueueType
    {
        Error = 1, Message
    }
}
