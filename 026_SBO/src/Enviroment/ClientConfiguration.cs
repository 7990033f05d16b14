/*
 * Builds a ClientConfigurationObject with the font size from the connected application and the
 * proxy settings from a per-user XML profile. CurrentConfiguration creates a new object on every
 * read, so each access reads the application and the file again. GetDataFromConfigurationFile
 * first sets the font size, then finds the profile file and scans each "leaf" element. For every
 * leaf it asks GetAttributeInnerTagValue for the "value" child whose name matches a proxy setting.
 * Any exception that escapes is logged as a warning, and the object is returned with the values
 * set so far plus its defaults.
 */
using System;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.Logging;
using SBO.UI;
using Environment = System.Environment;

namespace SBO.Enviroment
{
    public class ClientConfiguration
    {
        #region Public Constants

        public const int DefaultFontSize = 10;

        #endregion

        #region Public Static

        public static ClientConfigurationObject CurrentConfiguration
        {
            get
            {
                // The constructor fills in defaults (font size 10, no proxy, port 0), so any value
                // not read from the profile keeps its default.
                var clientConfiguration = new ClientConfigurationObject();

                try
                {
                    GetDataFromConfigurationFile(clientConfiguration);
                }
                catch (Exception ex)
                {
                  // Errors from loading or parsing the XML land here. A font size set before the
                  // failure is kept; the proxy values keep their defaults.
                  Log.WriteDefaultLogEntry("Unable to read current client configuration. Using default instead - " + ex, LogEntryType.Warning);
                }

                return clientConfiguration;
            }
        }

        #endregion

        #region Private Static

        /// <summary>
        /// Returns the first candidate path that exists, checking the older profile location first.
        /// Returns an empty string when neither exists, and the caller treats that as "no profile".
        /// </summary>
        private static string GetClientConfigurationFilePathForCurrentWindowsUser()
        {
            string homeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");
            string homePath = Environment.GetEnvironmentVariable("HOMEPATH");
            // The value comes from LocalApplicationData, despite the variable name.
            string roamingAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            //SAP Business One in Version 8.8 installed on or default installation for Windows < 7
            string filePath = homeDrive + homePath + @"\Local Settings\Application Data" + @"\SAP\SAP Business One\b1-current-user.xml";
            if (!System.IO.File.Exists(filePath))
            {
                //.NET Version: 4 (local application data path is used)
                filePath = roamingAppDataPath + @"\SAP\SAP Business One\b1-current-user.xml";

                // If the configuration could not be found in the ".NET Version: 4" path, set it to a empty string
                if (!System.IO.File.Exists(filePath))
                {
                    filePath = string.Empty;
                }
            }

            return filePath;
        }

        private static void GetDataFromConfigurationFile(ClientConfigurationObject configToReturn)
        {
            try
            {
                // Reading FontHeight fails if there is no usable application connection; the catch
                // below then keeps the default of 10.
                configToReturn.FontSize = Connection.SboApplication.FontHeight;
            }
            catch (Exception ex)
            {
                configToReturn.FontSize = DefaultFontSize;
                Log.WriteDefaultLogEntry("Getting configured font-size failed - using default instead: "+ex, LogEntryType.Warning);
            }

            string filepath = GetClientConfigurationFilePathForCurrentWindowsUser();
            // With no profile file the XML step is skipped, so the proxy fields keep their
            // defaults.
            if (filepath != string.Empty)
            {
                var xDocument = new System.Xml.XmlDocument();
                // With no resolver, external resources such as DTDs are not fetched while the file
                // loads.
                xDocument.XmlResolver = null;
                xDocument.Load(filepath);

                //The complete "Client Profile" XML is read in.
                System.Xml.XmlNodeList leafs = xDocument.GetElementsByTagName("leaf");

                // Every leaf is checked against all three setting names. If several leaves carry
                // the same name, the last one read wins.
                for (int i = 0; i < leafs.Count; i++)
                {
                    System.Xml.XmlNode leaf = leafs[i];
                    for (int j = 0; j < leaf.Attributes.Count; j++)
                    {
                        System.Xml.XmlAttribute attribute = leaf.Attributes[j];
                        if (attribute.Name == "name")
                        {
                            string value;
                            if (GetAttributeInnerTagValue(leaf, attribute.Value, "Use_Proxy", out value))
                            {
                                // Only "Y" and "N" change UseProxy; any other text leaves its
                                // current value.
                                if (value == "Y")
                                {
                                    configToReturn.UseProxy = true;
                                }
                                if (value == "N")
                                {
                                    configToReturn.UseProxy = false;
                                }
                            }
                            if (GetAttributeInnerTagValue(leaf, attribute.Value, "Proxy Address", out value))
                            {
                                configToReturn.ProxyAddress = value;
                            }
                            int proxyPort;
                            // The port is set only when the text parses as an int: "8080" gives
                            // 8080, while "abc" or an empty value leaves it at 0.
                            if (GetAttributeInnerTagValue(leaf, attribute.Value, "Proxy Port", out value) && Int32.TryParse(value, out proxyPort))
                            {
                                configToReturn.ProxyPort = proxyPort;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and the inner text of the first child named "value" only when the leaf's
        /// name equals the wanted setting. A name match without a "value" child still returns
        /// false, and on false the out value is an empty string.
        /// </summary>
        private static bool GetAttributeInnerTagValue(System.Xml.XmlNode currentNode, string currentAttribute, string attribute, out string value)
        {
            if (currentAttribute == attribute)
            {
                System.Xml.XmlNodeList nodeList = currentNode.ChildNodes;
                for (int i = 0; i < nodeList.Count; i++)
                {
                    System.Xml.XmlNode innerNode = nodeList[i];
                    if (innerNode.Name == "value")
                    {
                        value = innerNode.InnerText;
                        return true;
                    }
                }
            }
            value = string.Empty;
            return false;
        }

        #endregion
    }
}
