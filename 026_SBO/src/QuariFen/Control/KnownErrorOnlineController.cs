/*
 * Keeps a local cache of known-error definitions fetched over HTTP and turns it into KnownError
 * objects. DownloadKnownErrors(AddonData) stores the add-on data in the shared _addonData field.
 * It then starts a background thread that downloads a general list and a product-specific list
 * into the user's cached-data folder. GetKnownErrorsOnline reads whatever those two files hold,
 * which is the current download once the thread has written it and otherwise an earlier run's
 * files. Download and parse failures are swallowed and leave fewer entries or none, instead of
 * raising an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;

namespace SBO.QuariFen.Control
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml;

    using SBO.QuariFen.Model;
    using SBO.Enviroment;
    using SBO.Logging;

    /// <summary>
    /// The known error online controller.
    /// </summary>
    internal static class KnownErrorOnlineController
    {
        /// <summary>
        /// The _addon data.
        /// </summary>
        private static AddonData _addonData;

        /// <summary>
        /// The get known errors online.
        /// </summary>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<KnownError> GetKnownErrorsOnline()
        {
            // _addonData is dereferenced outside any try block, so DownloadKnownErrors must have
            // set it before this runs. The general file is read first and the product file second,
            // and the two lists are simply concatenated.
            var knownErrors = GetKnownErrorsFromFile(_addonData.GetUserCachedDataFolder() + "\\SBOKnownErrors.xml");

            knownErrors.AddRange(GetKnownErrorsFromFile(_addonData.GetUserCachedDataFolder() + "\\KnownErrors.xml"));

            return knownErrors;
        }

        /// <summary>
        /// The get known errors from file.
        /// </summary>
        /// <param name="file">
        /// The file.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<KnownError> GetKnownErrorsFromFile(string file)
        {
            var knownErrors = new List<KnownError>();

            try
            {
                // A missing file yields an empty list, as happens before the first download has
                // finished.
                if (File.Exists(file))
                {
                    var xmlDocument = new XmlDocument();
                    // With no resolver, external DTDs or entities referenced by the file are not
                    // fetched.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(file);

                    var knownErrorNodes = xmlDocument.GetElementsByTagName("KnownError");

                    foreach (XmlNode knownErrorNode in knownErrorNodes)
                    {
                        // Each entry is parsed inside its own try, so one bad entry is dropped
                        // while the rest still load.
                        try
                        {
                            var errorsToLookFor = new List<string>();
                            var stackTracesToLookFor = new List<string>();
                            var errorSourcesToReactTo = new List<ErrorSource>();
                            var textToDisplay = string.Empty;
                            // These are the defaults used when an element is absent:
                            // StatusbarError, with empty text and an empty action. Child elements
                            // with any other name are ignored.
                            var type = KnownErrorType.StatusbarError;
                            var solutionAction = string.Empty;

                            foreach (XmlNode childNode in knownErrorNode.ChildNodes)
                            {
                                switch (childNode.Name)
                                {
                                    case "ErrorsToLookFor":
                                        // Every non-empty child's inner text becomes one message
                                        // pattern.
                                        errorsToLookFor.AddRange(
                                            childNode.ChildNodes.Cast<XmlNode>()
                                                .Where(node => !string.IsNullOrEmpty(node.InnerText))
                                                .Select(node => node.InnerText));
                                        break;

                                    case "StackTracesToLookFor":
                                        // Patterns are stored without whitespace and upper-cased,
                                        // the same form IsStackTraceKnown gives the exception
                                        // text. For example, "at My.Type.Run()" is kept as
                                        // "ATMY.TYPE.RUN()".
                                        stackTracesToLookFor.AddRange(
                                            childNode.ChildNodes.Cast<XmlNode>()
                                                .Where(node => !string.IsNullOrEmpty(node.InnerText))
                                                .Select(stackTrace => Regex.Replace(stackTrace.InnerText, "\\s", "").ToUpperInvariant()));
                                        break;

                                    case "ErrorSourcesToReactTo":
                                        // Source names that do not parse are skipped one by one.
                                        // If none parse, the list stays empty and the entry never
                                        // matches any source.
                                        foreach (XmlNode errorSource in childNode.ChildNodes)
                                        {
                                            try
                                            {
                                                if (!string.IsNullOrEmpty(errorSource.InnerText))
                                                {
                                                    errorSourcesToReactTo.Add(
                                                        (ErrorSource)
                                                            Enum.Parse(
                                                                typeof(ErrorSource),
                                                                errorSource.InnerText));
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        break;
                                    case "TextToDisplay":
                                        textToDisplay = childNode.InnerText;
                                        break;
                                    case "Type":
                                        // Enum.Parse here is case-sensitive and not caught
                                        // locally, so an unknown Type value discards the whole
                                        // entry.
                                        type = (KnownErrorType)Enum.Parse(typeof(KnownErrorType), childNode.InnerText);
                                        break;
                                    case "SolutionAction":
                                        solutionAction = childNode.InnerText;
                                        break;
                                }
                            }

                            knownErrors.Add(
                                new KnownErrorOnline(errorsToLookFor, stackTracesToLookFor, textToDisplay, errorSourcesToReactTo, type, solutionAction));
                        }
                        catch
                        {
                        }
                    }


                }
            }
            catch
            {
            }

            // A file that fails to load or parse as a whole yields an empty list.
            return knownErrors;
        }

        /// <summary>
        /// The download add ons.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DownloadKnownErrors(AddonData addonData)
        {
            Log.WriteExtendedDefaultLogEntry("DownloadKnownErrors - Begin", ExtendedLogCategory.Startup);
            // The field is set before the thread starts so that the thread reads this add-on's
            // data. IsBackground lets the process exit without waiting for a slow download, and
            // this method returns at once.
            _addonData = addonData;

            var t = new Thread(DownloadKnownErrosThread) { IsBackground = true };
            t.Start();
            Log.WriteExtendedDefaultLogEntry("DownloadKnownErrors - End", ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// The DownloadKnownErros thread method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DownloadKnownErrosThread()
        {
            // The general list is fetched first, then the list named after ProductIdentifier. They
            // are saved under the two file names that GetKnownErrorsOnline reads.
            DownloadKnownErrors(
                _addonData,
                "http://license.addon-vendor.example/errors/SBO.xml",
                "SBOKnownErrors.xml");

            var productKnownErrors = string.Format("http://license.addon-vendor.example/errors/{0}.xml", _addonData.ProductIdentifier);

            DownloadKnownErrors(
                _addonData,
                productKnownErrors,
                "KnownErrors.xml");
        }

        /// <summary>
        /// The download known errors.
        /// </summary>
        /// <param name="addonData">The addon data.</param>
        /// <param name="url">The url.</param>
        /// <param name="fileName">Name of the file.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DownloadKnownErrors(AddonData addonData, string url, string fileName)
        {
            // Every network or file error is swallowed, so a failure before the old file is
            // deleted leaves the previous cache in place.
            try
            {
                var webRequest = (HttpWebRequest)WebRequest.Create(url);
                // Timeout is in milliseconds, so 30 * 1000 gives 30 seconds.
                webRequest.Timeout = 30 * 1000;

                // The request keeps its default proxy unless a proxy is configured.
                var entireProxyServer = Proxy.GetWebProxy();
                if (entireProxyServer != null)
                {
                    webRequest.Proxy = entireProxyServer;
                }

                var webResponse = (HttpWebResponse)webRequest.GetResponse();
                var responseStream = webResponse.GetResponseStream();
                var reader = new StreamReader(responseStream, Encoding.Unicode);
                var webPage = reader.ReadToEnd().Trim();
                webResponse.Close();
                responseStream.Close();
                reader.Close();
                GC.Collect();

                // The response is parsed before the cache is touched, so a response that is not
                // XML throws here and leaves the existing cached file as it was.
                var xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(webPage);

                // The document is written to a temporary file first and then moved into place, so
                // readers never see a partly written file. Between the delete and the move the
                // file is briefly absent, which GetKnownErrorsFromFile treats as an empty list.
                var tempFile = Path.GetTempPath() + Path.GetRandomFileName();
                xmlDocument.Save(tempFile);

                var createNewFile = addonData.GetUserCachedDataFolder() + "\\" + fileName;

                if (File.Exists(createNewFile))
                {
                    File.Delete(createNewFile);
                }

                File.Move(tempFile, createNewFile);
                File.Delete(tempFile);
            }
            catch
            {
            }
        }
    }
}
