/*
 * Tells another process, listening on a named pipe, that an add-on form has loaded.
 * InformEventToElderixAddonLoad packs the event data into a dictionary and hands it to a
 * BackgroundWorker. The pipe connection and write therefore happen off the calling thread, and the
 * caller returns at once. Exceptions on either side go to the ReactTo methods instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Runtime.CompilerServices;

namespace SBO.QuariFen.Control
{
    public static class ElderixExternalEventSender
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InformEventToElderixAddonLoad(int sapApplicationId, string formUidOfLoadedForm, string sapUsername, string windowsUsername)
        {
            try
            {
                //Arguments for formating ad parsing of job
                var argsDict = new Dictionary<string, string>
                {
                    {"EVENT_ID","ADDON_FORM_LOADED"},
                    {"SAP_APP_ID",sapApplicationId.ToString()},
                    {"FORM_UID",formUidOfLoadedForm},
                    {"TARGET_UID","BOY_USABILITY"},
                    {"SAP_USER_NAME",sapUsername},
                    {"WIN_USER_NAME",windowsUsername}
                };
                var informerJob = new BackgroundWorker();
                informerJob.DoWork += InformEventToElderixDoWork;
                // The dictionary is the worker's only input; InformEventToElderixDoWork reads it
                // back from e.Argument by the same keys.
                informerJob.RunWorkerAsync(argsDict);
            }
            catch (Exception exception)
            {
                ReactToGeneralException(exception);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InformEventToElderixDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var argsDict = (Dictionary<string, string>)e.Argument;
                // The pipe name must match the listener's: target, app id, SAP user and Windows
                // user joined by underscores, plus a suffix. For example, 5, user1 and winuser
                // give BOY_USABILITY_5_user1_winuser_NAMED_PIPE.
                var pipeName = argsDict["TARGET_UID"] + "_" + argsDict["SAP_APP_ID"] + "_" + argsDict["SAP_USER_NAME"] + "_" + argsDict["WIN_USER_NAME"] + "_NAMED_PIPE";
                using (var pipeClient = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    try
                    {
                        // Waits at most 3000 ms for a listener; if none appears, a
                        // TimeoutException is raised and the message is not sent.
                        pipeClient.Connect((int)TimeSpan.FromSeconds(3).TotalMilliseconds);
                        using (var writeStream = new StreamWriter(pipeClient))
                        {
                            const string cMessageIdentification = "{0}|{1}";
                            // Sends one message of the form EVENT_ID|FORM_UID, such as
                            // ADDON_FORM_LOADED|F_10. Disposing the writer flushes it and closes
                            // the pipe.
                            writeStream.Write(cMessageIdentification, argsDict["EVENT_ID"], argsDict["FORM_UID"]);
                        }
                    }
                    catch (TimeoutException exception)
                    {
                        ReactToTimeoutException(exception);
                    }
                }
            }
            catch (Exception exception)
            {
                ReactToGeneralException(exception);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ReactToGeneralException(Exception exception)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ReactToTimeoutException(TimeoutException exception)
        {
        }
    }
}
