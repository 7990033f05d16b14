/*
 * Stores InternalMessageEntry records in a user table through the data access layer, and reads and
 * removes them. Error messages are stored only when the configuration enables SendMessageOnError.
 * General messages are always stored.
 */
using System.Collections.Generic;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.Helpers
{
    public class InternalMessageQueueRepositoryController : IInternalMessageQueueRepositoryController
    {
        private readonly IDataAccessController _dataAccessController;
        private readonly IConfigurationController _configurationController;

        public InternalMessageQueueRepositoryController(IDataAccessController dataAccessController, IConfigurationController configurationController)
        {
            _dataAccessController = dataAccessController;
            _configurationController = configurationController;
        }

        /// <summary>
        /// The configuration is read again on each call, so a change to SendMessageOnError applies
        /// to the next error. When it is off, the message is dropped without notice.
        /// </summary>
        public void AddErrorMessageToQueue(
            InternalMessageEntry internalMessage)
        {
            if (_configurationController.GetConfiguration().SendMessageOnError)
            {
                _dataAccessController.Instance.UserTable.AddRecord(internalMessage);
            }
        }

        /// <summary>
        /// Stored unconditionally, the same as AddAGeneralMessageToQueue.
        /// </summary>
        public void AddGeneralMessageToQueue(
            InternalMessageEntry internalMessage)
        {
            _dataAccessController.Instance.UserTable.AddRecord(internalMessage);
        }

        public void AddAGeneralMessageToQueue(
            InternalMessageEntry internalMessage)
        {
            _dataAccessController.Instance.UserTable.AddRecord(internalMessage);
        }

        public List<InternalMessageEntry> GetInternalMessages()
        {
            // Returns every stored message, with no filter or ordering.
            return _dataAccessController.Instance.ObjectGenerator<InternalMessageEntry>().GetRecords();
        }

        public void RemoveInternalMessage(
            InternalMessageEntry internalMessage)
        {
            _dataAccessController.Instance.UserTable.RemoveRecord(internalMessage);
        }
    }
}
