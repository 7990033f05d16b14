/*
 * Declares a store of InternalMessageEntry items, with separate add calls for error and general
 * messages, a full read, and removal of one entry.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IInternalMessageQueueRepositoryController
    {
        void AddErrorMessageToQueue(InternalMessageEntry internalMessage);
        void AddGeneralMessageToQueue(InternalMessageEntry internalMessage);
        List<InternalMessageEntry> GetInternalMessages();
        void RemoveInternalMessage(InternalMessageEntry internalMessage);
    }
}
