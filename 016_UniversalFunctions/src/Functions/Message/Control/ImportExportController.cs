namespace UniversalFunctions.Functions.Message.Control
{
    using System.Xml;

    using SBO.DI;
    using SBO.UI.FormItems;

    using UniversalFunctions.Model;

    /// <summary>
    /// The import export controller.
    /// </summary>
    public static class ImportExportController
    {
        #region UI

        /// <summary>
        /// Load Model from Form UI.
        /// </summary>
        /// <param name="dbds">SBO.UI.FormItems.B1DBDatasource dbMessage</param>
        /// <returns>Model with values from form.</returns>
        public static ConfigurationMessage GetFormData(B1DBDatasource dbds)
        {
            var message = ConfigurationMessage.CreateEmptyInstance();

            // Only "Y" reads as blocking; an empty or any other value means the event goes
            // through.
            message.BlockEvent = dbds.GetValueAsString("U_BOY_MSGB") == "Y";
            message.Message = dbds.GetValueAsString("U_BOY_MSG");
            message.MessageType = dbds.GetValueAsString("U_BOY_MSGT");

            return message;
        }

        /// <summary>
        /// Fills the Form UI with values from the Model.
        /// </summary>
        /// <param name="dbds">SBO.UI.FormItems.B1DBDatasource dbMessage</param>
        /// <param name="message">Model with values from the form.</param>
        public static void SetFormData(B1DBDatasource dbds, ConfigurationMessage message)
        {
            dbds.SetValue("U_BOY_MSG", message.Message);
            dbds.SetValue("U_BOY_MSGT", message.MessageType);
            dbds.SetValue("U_BOY_MSGB", message.BlockEvent ? "Y" : "N");
        }

        #endregion

        #region XML

        /// <summary>
        /// The xml structure.
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// The uid.
            /// </summary>
            public const string Uid = "MessageRoot";

            /// <summary>
            /// The message message.
            /// </summary>
            public const string MessageMessage = "MessageMessage";

            /// <summary>
            /// The message type.
            /// </summary>
            public const string MessageType = "MessageType";

            /// <summary>
            /// The message block event.
            /// </summary>
            public const string MessageBlockEvent = "MessageBlockEvent";
        }

        /// <summary>
        /// Load Model from Xml.
        /// </summary>
        /// <param name="xml">Xml from Configuration Document as XmlDocument</param>
        /// <returns>Model with all values.</returns>
        public static ConfigurationMessage GetXmlData(XmlDocument xml)
        {
            var message = ConfigurationMessage.CreateEmptyInstance();

            // Without a MessageRoot element an empty message configuration is returned.
            var xmlMessageRootList = xml.GetElementsByTagName(XmlStructure.Uid);
            if (xmlMessageRootList.Count > 0)
            {
                for (int i = 0; i < xmlMessageRootList[0].ChildNodes.Count; i++)
                {
                    // Children are read by name in any order; unknown ones are ignored.
                    switch (xmlMessageRootList[0].ChildNodes[i].Name)
                    {
                        case XmlStructure.MessageBlockEvent:
                            message.BlockEvent = xmlMessageRootList[0].ChildNodes[i].InnerText == "Y";
                            break;
                        case XmlStructure.MessageMessage:
                            message.Message = xmlMessageRootList[0].ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.MessageType:
                            message.MessageType = xmlMessageRootList[0].ChildNodes[i].InnerText;
                            break;
                    }
                }
            }

            return message;
        }

        /// <summary>
        /// Creates and Writes the Xml based on the Model.
        /// </summary>
        /// <param name="tw">The tw.</param>
        /// <param name="message">The message.</param>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationMessage message)
        {
            tw.WriteStartElement(XmlStructure.Uid);
            tw.WriteElementString(XmlStructure.MessageMessage, message.Message);
            tw.WriteElementString(XmlStructure.MessageType, message.MessageType);
            tw.WriteElementString(XmlStructure.MessageBlockEvent, message.BlockEvent ? "Y" : "N");
            tw.WriteEndElement();
        }
        #endregion

        #region Udo

        /// <summary>
        /// Adds objects to the udo if needed
        /// </summary>
        /// <param name="udo">
        /// The udo.
        /// </param>
        /// <param name="configuration">
        /// The configuration.
        /// </param>
        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration)
        {
            // Unlike the lines function, these are header fields written straight onto the UDO and
            // overwrite earlier values.
            udo["U_BOY_MSGB"].ValueAsString = configuration.Message.BlockEvent ? "Y" : "N";
            udo["U_BOY_MSG"].ValueAsString = configuration.Message.Message;
            udo["U_BOY_MSGT"].ValueAsString = configuration.Message.MessageType;
        }
        #endregion
    }
}
