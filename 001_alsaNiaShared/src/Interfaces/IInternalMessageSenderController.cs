/*
 * Declares sending one InternalMessageEntry; no result is returned.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IInternalMessageSenderController
    {
        void SendMessage(InternalMessageEntry internalMessageEntry);
    }
}
