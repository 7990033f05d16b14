/*
 * Builds feedback and error reports as XML, encrypts them with Encryption.Encrypt, writes the hex
 * text to a temporary file and hands that file to an external SendFeedback.exe process. CacheData
 * must run before SendData, because it fills the static fields with the installation number and
 * with the customer, user and database controllers. Those controllers collect their data once, in
 * their constructors, and SendData only reads them. SendData also asks every add-on module for its
 * own feedback and collects the answers in a fresh ModuleController. SendErrorData does not depend
 * on CacheData: it reads cached startup information and runs only while a marker file exists,
 * which CreateOrRemoveErrorFeedbackOption creates or deletes to match the feedback configuration.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Linq;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.Feedback.Model;
using SBO.Logging;

namespace SBO.Feedback.Control
{
    public static class Controller
    {
        /// <summary>
        /// Replaced by a new instance on each SendData call, and null until SendData first reaches
        /// its module step.
        /// </summary>
        private static ModuleController _moduleController;
        private static string _installationNumber;
        private static CustomerController _customerController;
        private static UserController _userController;
        private static DatabaseController _databaseController;

        /// <summary>
        /// Returns at once when the feedback system is off. Any exception, including one caused by
        /// controllers that CacheData has not yet created, is logged instead of thrown.
        /// </summary>
        internal static void SendData(AddonData addonData, string lastStartupDurationSecs, AddonModules addonModules)
        {
            try
            {
                if (!FeedbackController.GetConfiguration().UseFeedbackSystem) return;

                var stopwatch = Stopwatch.StartNew();

                var xDocument = new XDocument();

                var feedbackElement = new XElement("feedback");
                feedbackElement.Add(new XElement("installationNumber", _installationNumber));
                feedbackElement.Add(new XElement("productId", Addon.AddonData.ProductIdentifier));
                feedbackElement.Add(new XElement("productName", Addon.AddonData.AddonHumanName));
                feedbackElement.Add(new XElement("addonVersion", Addon.CachedStartupInformation.AddonVersion));
                feedbackElement.Add(new XElement("lastStartupDurationSecs", lastStartupDurationSecs));
                    
                // Customer
                feedbackElement.Add(_customerController.GetAsXElement());

                // User
                feedbackElement.Add(_userController.GetAsXElement());

                // Database
                feedbackElement.Add(_databaseController.GetAsXElement());

                // Modules
                _moduleController = new ModuleController();
                // Each module is asked on its own. A module that returns null adds nothing, and a
                // module that throws is logged with its product identifier while the loop moves on
                // to the next one.
                for (var i = 0; i < addonModules.Count; i++)
                {
                    IModule module = addonModules[i];
                    try
                    {
                        var moduleFeedback = module.ReportFeedback();
                        if (moduleFeedback != null) _moduleController.AddModule(moduleFeedback);
                    }
                    catch (Exception ex)
                    {
                        SBO.Logging.Log.WriteDefaultLogEntry(string.Format("Error collecting feedback from module: {0} : {1}",
                            module.ModuleProductIdentifier, ex));
                    }
                }
                feedbackElement.Add(_moduleController.GetAsXElement());
                // The stopwatch started at the top of SendData, so this covers all data collection
                // so far but not encryption. Format N in invariant culture gives two decimals with
                // comma grouping: 1234.5678 seconds becomes "1,234.57".
                var statsCollectionDurationSecs = stopwatch.Elapsed.TotalSeconds.ToString("N", CultureInfo.InvariantCulture);
                feedbackElement.Add(new XElement("statsCollectionDurationSecs", statsCollectionDurationSecs));
                
                xDocument.Add(feedbackElement);

                var encrypted = Encryption.Encrypt(xDocument.ToString());

                // GetTempFileName creates an empty, uniquely named file, which SendFeedback then
                // overwrites with the hex text.
                var tempFileNameAndPath = Path.GetTempFileName();
                SendFeedback(encrypted, tempFileNameAndPath);
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error sending feedback {0}", ex));
            }
        }

        /// <summary>
        /// Reports a single exception using only the exception itself and Addon's cached startup
        /// information. Nothing is sent unless the marker file exists, and every failure is
        /// swallowed, so this call never throws back to the code reporting the error.
        /// </summary>
        public static void SendErrorData(Exception ex, SendErrorCategory sendErrorCategory)
        {
            try
            {
                // CreateOrRemoveErrorFeedbackOption creates or removes this marker file, so its
                // presence reflects the feedback setting at that time.
                if (!File.Exists(Addon.AddonData.GetUserCachedDataFolder() + "\\SendErrorFeedback.txt")) return;

                // While the reported count of processes with this name is above zero, the new
                // error is dropped, not queued.
                if (ProcessController.GetNumberofProcessesRunning("SENDFEEDBACK.EXE") > 0) return;

                var feedbackElement = new XElement("error");
                feedbackElement.Add(new XElement("dateTime", DateTime.Now));
                feedbackElement.Add(new XElement("message", ex.Message));
                feedbackElement.Add(new XElement("stackTrace", ex.StackTrace));
                feedbackElement.Add(new XElement("addon", Addon.AddonData.ProductIdentifier));
                feedbackElement.Add(new XElement("connectedToDi", Addon.AddonData.ConnectedToDi ? "Y" : "N"));
                feedbackElement.Add(new XElement("connectedToUi", Addon.AddonData.ConnectedToUi ? "Y" : "N"));
                feedbackElement.Add(new XElement("addonVersion", Addon.CachedStartupInformation.AddonVersion));
                feedbackElement.Add(new XElement("databaseName", Addon.CachedStartupInformation.Database));
                feedbackElement.Add(new XElement("installationNumber", Addon.CachedStartupInformation.InstallationId));
                feedbackElement.Add(new XElement("localization", Addon.CachedStartupInformation.Localization));
                feedbackElement.Add(new XElement("sapVersionMajor", Addon.CachedStartupInformation.SapVersionMajor.ToString()));
                feedbackElement.Add(new XElement("sapVersionRaw", Addon.CachedStartupInformation.SapVersionRaw.ToString()));
                feedbackElement.Add(new XElement("user", Addon.CachedStartupInformation.UserName));
                feedbackElement.Add(new XElement("category", GetSendErrorCategoryAsString(sendErrorCategory)));

                var xDocument = new XDocument();
                xDocument.Add(feedbackElement);

                var encrypted = Encryption.Encrypt(xDocument.ToString());

                var tempFileNameAndPath = Path.GetTempFileName();
                SendFeedback(encrypted, tempFileNameAndPath);

            }
            catch
            {

            }
        }

        /// <summary>
        /// The four named categories are spelled out. Any other value falls back to Enum.ToString,
        /// which returns the member name, or for an undefined value such as (SendErrorCategory)42,
        /// the digits "42".
        /// </summary>
        private static string GetSendErrorCategoryAsString(SendErrorCategory sendErrorCategory)
        {
            switch (sendErrorCategory)
            {
                case SendErrorCategory.Unknown:
                    return "Unknown";
                case SendErrorCategory.Suppressed:
                    return "Suppressed";
                case SendErrorCategory.KnownError:
                    return "KnownError";
                case SendErrorCategory.Logging:
                    return "Logging";
                default:
                    return sendErrorCategory.ToString();
            }
        }


        /// <summary>
        /// Starts SendFeedback.exe from the add-on resource folder without waiting for it to
        /// finish. The process receives the file path and the proxy settings as four quoted
        /// arguments.
        /// </summary>
        private static void SendFeedback(string encrypted, string tempFileNameAndPath)
        {
            // Double quotes are removed from the proxy address so it cannot end its quoted
            // argument early. A null or empty address is sent as NO_PROXY_SET, so that argument is
            // never blank.
            var argument = string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\"", tempFileNameAndPath, ClientConfiguration.CurrentConfiguration.UseProxy, 
                string.IsNullOrEmpty(ClientConfiguration.CurrentConfiguration.ProxyAddress) ? "NO_PROXY_SET" : ClientConfiguration.CurrentConfiguration.ProxyAddress.Replace("\"", string.Empty), 
                ClientConfiguration.CurrentConfiguration.ProxyPort);

            // The writer is closed before the process starts, so the file already holds the full
            // text when the sender reads it.
            var streamWriter = new StreamWriter(tempFileNameAndPath);
            streamWriter.WriteLine(encrypted);
            streamWriter.Close();

            Process.Start(Addon.AddonData.GetAddonResourceFolder() + "\\SendFeedback.exe", argument);
        }

        /// <summary>
        /// Each controller gathers its data inside its constructor, so the values are fixed at the
        /// time of this call. If a constructor throws, the error is logged and the controllers
        /// after it, in the order database, customer, user, are not replaced.
        /// </summary>
        internal static void CacheData()
        {
            try
            {
                _installationNumber = Addon.CachedStartupInformation.InstallationId;

                _databaseController = new DatabaseController();
                _customerController = new CustomerController();
                _userController = new UserController();
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error collecting cached data {0}", ex));
            }
        }

        /// <summary>
        /// Adds to the ModuleController created by the latest SendData. The call throws while that
        /// field is still null, and the next SendData replaces the controller, so entries added
        /// here do not carry over.
        /// </summary>
        public static void AddFeedbackModule(FeedbackModule feedbackModule)
        {
            _moduleController.AddModule(feedbackModule);
        }


        /// <summary>
        /// Creates the empty marker file when feedback is on and the file is missing, and deletes
        /// it when feedback is off. File.Delete does not throw for a missing file, and any other
        /// failure is swallowed.
        /// </summary>
        internal static void CreateOrRemoveErrorFeedbackOption(AddonData addonData)
        {
            try
            {
                var fullPathFile = addonData.GetUserCachedDataFolder() + "\\SendErrorFeedback.txt";
                if (FeedbackController.GetConfiguration().UseFeedbackSystem)
                {
                    if (!File.Exists(fullPathFile))
                    {
                        // Only the file's existence matters, so it is closed straight away with no
                        // content.
                        var stream = File.Create(fullPathFile);
                        stream.Close();
                        stream.Dispose();
                    }
                }
                else
                {
                    File.Delete(fullPathFile);
                }
            }
            catch
            {
                
            }

        }
    }
}
