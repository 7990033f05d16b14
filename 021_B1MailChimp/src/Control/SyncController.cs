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

        /// <summary>
        /// Only one sync runs at a time. The flag is set inside the task and cleared in the
        /// continuation, which runs whether the sync succeeded or failed.
        /// </summary>
        public static void SyncMailChimpToSapEx()
        {
            // A plain static bool with no lock, so two calls arriving close together could both
            // see it as false.
            if (!_mailChimpToSapDoingSync)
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
                    _mailChimpToSapDoingSync = false;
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
