using System;
using System.Threading.Tasks;
using B1MailChimp.LRF;
using static SBO.QuariFen.Addon;
using SBO.Logging;
using SBO.UI;

namespace B1MailChimp.Control
{
    public class SyncController
    {
        private static bool _mailChimpToSapDoingSync;
        private static readonly object SyncLock = new object();

        /// <summary>
        /// Only one sync runs at a time. The flag is checked and set under a lock before the task
        /// starts and cleared in the continuation, which runs whether the sync succeeded or failed.
        /// </summary>
        public static void SyncMailChimpToSapEx()
        {
            // The flag is checked and set together under a lock, so only one of two calls
            // arriving close together can see it as false.
            bool startSync;
            lock (SyncLock)
            {
                startSync = !_mailChimpToSapDoingSync;
                _mailChimpToSapDoingSync = true;
            }
            if (startSync)
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        _mailChimpToSapDoingSync = true;
                        SharedSync.Instance.DoSyncEx(message =>
                        {
                            Log.WriteDefaultLogEntry(message);
                            if (AddonData.ConnectedToUi)
                            {
                                Notification.StatusbarWarning(message);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        if (AddonData.ConnectedToUi)
                        {
                            Notification.MessageBox("Error during MailChimp sync:" + ex);
                        }
                        Log.WriteDefaultLogEntry("Error during MailChimp sync:" + ex);
                    }
                }).ContinueWith(task =>
                {
                    // Cleared even after a failure, so a later sync can start. The completion
                    // notice is also shown after an error.
                    lock (SyncLock)
                    {
                        _mailChimpToSapDoingSync = false;
                    }
                    if (AddonData.ConnectedToUi)
                    {
                        Notification.StatusbarSuccess(Translation.MailChimpSynchronizationComplete);
                    }
                });
            }
            else
            {
                if (AddonData.ConnectedToUi)
                {
                    Notification.StatusbarError(Translation.AlreadyDoingSyncronization);
                }
            }
        }
    }
}
