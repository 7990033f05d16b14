/*
 * Moves a report action's translated texts between an XML language file and the business
 * database's multi-language translation store. Import loads the file and checks that the root
 * element exists and that its Type matches the action type the caller asked for. It then parses
 * every Translation entry, groups the entries by translation type and language, and writes each
 * group as one translation record for a fixed table and field. Export reads the stored
 * translations of each field for the action code and writes them into one XML file whose element
 * names come from XmlStructure. Invalid or mismatched files are reported in a message box, and a
 * failed database add throws.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.DI;

namespace B1Print.Control.ImportExport
{
    internal static class ReportActionLanguageImportExport
    {
        public static void ImportReportActionLanguageFile(string code, string path, ReportActionType reportActionType)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs or entities
            // that the file refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);

            // If the file has no Type element, type stays NotDefined, so any other requested type
            // leads to the mismatch message.
            var type = ReportActionType.NotDefined; //Default
            // GetElementsByTagName searches the whole document, so a Root element is accepted at
            // any depth; with none at all, the invalid-file message is shown.
            if (xmlDoc.GetElementsByTagName(XmlStructure.Root).Count != 0)
            {
                var node = xmlDoc.GetElementsByTagName(XmlStructure.Root)[0];
                // Only direct children of the root are checked, and the last Type element wins.
                // Non-numeric text makes Convert.ToInt32 throw a FormatException.
                for (var i = 0; i < node.ChildNodes.Count; i++)
                {
                    var childNode = node.ChildNodes[i].Name;
                    switch (childNode)
                    {
                        case XmlStructure.Type:
                            type = (ReportActionType)(Convert.ToInt32(node.ChildNodes[i].InnerText));
                            break;
                    }
                }

                // Translations are parsed before the type check, so a parse error throws even for
                // a file that would then be rejected as the wrong type.
                var translations = GetTranslations(xmlDoc, node);

                // For example, importing a file with Type SaveReport for an email action shows the
                // message naming both type names. The file's Code element is not read;
                // translations go to the code passed in.
                if (reportActionType == type)
                {
                    // Only these two types write anything; a matching type outside them ends
                    // silently.
                    switch (type)
                    {
                        case ReportActionType.SaveReport:
                            AddSaveReportTranslation(code, translations);
                            break;
                        case ReportActionType.EmailReport:
                            AddEmailReportTranslation(code, translations);
                            break;
                    }
                }
                else
                {
                    SBO.UI.Notification.MessageBox(string.Format(Translation.YouAreTryingToImportALanguageDataFileToAPleaseSelectAValidLanguageDataFileForthe, ReportActionImportExportHelpers.GetTypeNameFromEnum(type), ReportActionImportExportHelpers.GetTypeNameFromEnum(reportActionType)));
                }
                // Returning here keeps the invalid-file message for the case where no root was
                // found.
                return;
            }
            SBO.UI.Notification.MessageBox(Translation.TheLanguageDataFileYouSelectedForImportIsInvalid);
        }

        /// <summary>
        /// Import Email Report Languages
        /// </summary>
        /// <param name="code">The report action code</param>
        /// <param name="translations">The translations read from the language file</param>
        private static void AddEmailReportTranslation(string code, IEnumerable<LanguageTranslation> translations)
        {
            // Each dictionary is keyed by language number, so two entries with the same type and
            // language make Add throw an ArgumentException before anything is written to the
            // database.
            var bodyTranslation = new Dictionary<int, string>();
            var subjectTranslation = new Dictionary<int, string>();
            var attachmentFileTemplateTranslation = new Dictionary<int, string>();

            // Entries of any other translation type, such as the save-file template, are ignored
            // here.
            foreach (var translation in translations)
            {
                switch (translation.TranslationType)
                {
                    case TranslationTypes.ActionEmailBody:
                        bodyTranslation.Add(translation.Language, translation.Translation);
                        break;
                    case TranslationTypes.ActionEmailSubject:
                        subjectTranslation.Add(translation.Language, translation.Translation);
                        break;
                    case TranslationTypes.ActionEmailAttachementFileTemplate:
                        attachmentFileTemplateTranslation.Add(translation.Language, translation.Translation);
                        break;
                }
            }

            // Each field is written as a separate record and only when it has entries. If a later
            // write throws, the earlier fields stay stored.
            if (bodyTranslation.Count != 0)
            {
                AddTranslationToDatabase(code, "@BOY_85_ACTION", "U_BOY_MAIL_BODY", bodyTranslation);
            }
            if (subjectTranslation.Count != 0)
            {
                AddTranslationToDatabase(code, "@BOY_85_ACTION", "U_BOY_MAIL_SUBJECT", subjectTranslation);
            }
            if (attachmentFileTemplateTranslation.Count != 0)
            {
                AddTranslationToDatabase(code, "@BOY_85_ACTION", "U_BOY_MAIL_ATTFILE", attachmentFileTemplateTranslation);
            }
        }

        /// <summary>
        /// Import Save Report Languages
        /// </summary>
        /// <param name="code">The report action code</param>
        /// <param name="translations">The translations read from the language file</param>
        private static void AddSaveReportTranslation(string code, IEnumerable<LanguageTranslation> translations)
        {
            var saveFileTemplateTranslation = new Dictionary<int, string>();

            // Only save-file template entries are used; email entries in the same file are
            // skipped.
            foreach (var translation in translations)
            {
                switch (translation.TranslationType)
                {
                    case TranslationTypes.ActionSaveFileTemplate:
                        saveFileTemplateTranslation.Add(translation.Language, translation.Translation);
                        break;
                }
            }
            if (saveFileTemplateTranslation.Count != 0)
            {
                AddTranslationToDatabase(code, "@BOY_85_ACTION", "U_BOY_SAVE_FILE", saveFileTemplateTranslation);
            }
        }

        /// <summary>
        /// Save translation to the databse
        /// </summary>
        private static void AddTranslationToDatabase(string primaryKeyOfObject, string tableName, string fieldAlias, Dictionary<int, string> languageTranslation)
        {
            // One object is set up for the table, field and action code, so each call stores one
            // record holding all languages of the dictionary.
            var o = B1BusinessObjects.MultiLanguageTranslations.TemplateObject;
            o.FieldAlias = fieldAlias;
            o.PrimaryKeyofobject = primaryKeyOfObject;
            o.TableName = tableName;

            // The first language fills the line the collection starts on, and every later one
            // calls Add first to get a new line. For example, {1:"A", 3:"B"} sets language 1
            // directly, then adds a line for language 3.
            var first = true;
            foreach (var lang in languageTranslation)
            {
                if (!first)
                {
                    o.TranslationsInUserLanguages.Add();
                }
                else
                {
                    first = false;
                }
                o.TranslationsInUserLanguages.LanguageCodeOfUserLanguage = lang.Key;
                o.TranslationsInUserLanguages.Translationscontent = lang.Value;
            }

            // A nonzero result from Add means failure, and the last error number and description
            // are put into the exception.
            if (o.Add() != 0)
            {
                throw new Exception("Error importing language data: " + GetLastError.ErrorNumberAndDescription);
            }
        }

        /// <summary>
        /// Read all translation from the xml data
        /// </summary>
        private static IEnumerable<LanguageTranslation> GetTranslations(XmlDocument XmlDocument, XmlNode root)
        {
            List<LanguageTranslation> translations = new List<LanguageTranslation>();
            for (var i = 0; i < root.ChildNodes.Count; i++)
            {
                // The "Translations" and "Translation" literals match the XmlStructure names the
                // writer uses.
                var childNode = root.ChildNodes[i].Name;
                switch (childNode)
                {
                    case "Translations":
                        // This lookup runs over the whole document, not just this node, so it
                        // collects every Translation element wherever it sits.
                        XmlNodeList translationNodeList = XmlDocument.GetElementsByTagName("Translation");
                        for (int j = 0; j < translationNodeList.Count; j++)
                        {
                            XmlNode translationNode = translationNodeList[j];

                            // Missing child elements leave these defaults in place: Undefined
                            // type, language 0 and an empty value. The entry is still added, and
                            // the import methods ignore Undefined entries.
                            TranslationTypes type = TranslationTypes.Undefined;
                            int language = 0;
                            string value = string.Empty;
                            for (int k = 0; k < translationNode.ChildNodes.Count; k++)
                            {
                                childNode = translationNode.ChildNodes[k].Name;
                                switch (childNode)
                                {
                                    case XmlStructure.TranslationType:
                                        type = (TranslationTypes)Convert.ToInt32(translationNode.ChildNodes[k].InnerText);
                                        break;
                                    case XmlStructure.TranslationLanguage:
                                        language = Convert.ToInt32(translationNode.ChildNodes[k].InnerText);
                                        break;
                                    case XmlStructure.TranslationValue:
                                        value = translationNode.ChildNodes[k].InnerText;
                                        break;
                                }
                            }
                            translations.Add(new LanguageTranslation(language, value, type));
                        }

                        break;
                }
            }
            return translations;
        }

        #region Report Action Email

        public static void ExportReportActionEmailLanguageFile(string code, string path)
        {
            // The helper derives the output file name from the chosen path.
            string savePath = ReportActionImportExportHelpers.GetLanguageFileName(path);
            var bodyTranslations = LanguageController.GetAllTranslation("BOY_MAIL_BODY", code);
            var subjectTranslations = LanguageController.GetAllTranslation("BOY_MAIL_SUBJECT", code);
            var attachmentFileTemplateTranslations = LanguageController.GetAllTranslation("BOY_MAIL_ATTFILE", code);

            // Nothing is written when all three fields are empty. Otherwise empty lists are still
            // passed on and simply produce no Translation elements.
            if (bodyTranslations.Count != 0 || subjectTranslations.Count != 0 || attachmentFileTemplateTranslations.Count != 0)
            {
                SetXmlData(new Dictionary<TranslationTypes, List<LanguageTranslation>>()
                {
                    {TranslationTypes.ActionEmailBody, bodyTranslations},
                    {TranslationTypes.ActionEmailSubject, subjectTranslations},
                    {TranslationTypes.ActionEmailAttachementFileTemplate, attachmentFileTemplateTranslations}
                }, ReportActionType.EmailReport, code, savePath);
            }
        }

        #endregion Report Action Email

        #region Report Action Save

        public static void ExportReportActionSaveLanguageFile(string code, string path)
        {
            string savePath = ReportActionImportExportHelpers.GetLanguageFileName(path);
            // The field names read here are the save-file counterpart of the field the import
            // writes.
            var saveFileTemplateTranslations = LanguageController.GetAllTranslation("BOY_SAVE_FILE", code);
            if (saveFileTemplateTranslations.Count != 0)
            {
                SetXmlData(new Dictionary<TranslationTypes, List<LanguageTranslation>>()
                {
                    {TranslationTypes.ActionSaveFileTemplate, saveFileTemplateTranslations}
                }, ReportActionType.SaveReport, code, savePath);
            }
        }

        #endregion Report Action Save

        /// <summary>
        /// Sets the XML data.
        /// </summary>
        /// <param name="translations">Language Translations .</param>
        /// <param name="type">The Report Action Type.</param>
        /// <param name="code">Language Translation Code.</param>
        /// <param name="path">The file to write.</param>
        private static void SetXmlData(Dictionary<TranslationTypes, List<LanguageTranslation>> translations, ReportActionType type, string code, string path)
        {
            // The file is written in UTF-8, so every script survives the export and can be read
            // back on any machine.
            var xmlTextWriter = new XmlTextWriter(path, System.Text.Encoding.UTF8) { Formatting = Formatting.Indented };
            // The root element is never ended explicitly; WriteEndDocument closes it and any other
            // open elements.
            xmlTextWriter.WriteStartDocument();

            xmlTextWriter.WriteStartElement(XmlStructure.Root);

            xmlTextWriter.WriteElementString(XmlStructure.Code, code);
            // The enum is written as its integer, which the import reads back with Convert.ToInt32
            // and casts to ReportActionType.
            xmlTextWriter.WriteElementString(XmlStructure.Type, Convert.ToInt32(type).ToString());

            xmlTextWriter.WriteStartElement(XmlStructure.Translations);
            // Each element carries its own TranslationType, so the import does not depend on the
            // order of groups in the file.
            foreach (var translation in translations)
            {
                SetXmlDataLanguage(xmlTextWriter, translation.Key, translation.Value);
            }
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteEndDocument();
            // Flush and Close make sure the buffered output reaches the file before the method
            // returns.
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }

        /// <summary>
        /// Writes one Translation element per entry, tagging each with the group's type rather than
        /// the entry's own TranslationType.
        /// </summary>
        private static void SetXmlDataLanguage(XmlTextWriter xmlTextWriter, TranslationTypes type, IEnumerable<LanguageTranslation> translations)
        {
            foreach (LanguageTranslation translation in translations)
            {
                xmlTextWriter.WriteStartElement(XmlStructure.Translation);

                xmlTextWriter.WriteElementString(XmlStructure.TranslationType, Convert.ToInt32(type).ToString());
                // Language is the integer code that the import parses back and uses as the
                // dictionary key.
                xmlTextWriter.WriteElementString(XmlStructure.TranslationLanguage, translation.Language.ToString());

                xmlTextWriter.WriteStartElement(XmlStructure.TranslationValue);
                // CDATA keeps markup characters in the text unescaped. XmlTextWriter throws an
                // ArgumentException if the text contains "]]>".
                xmlTextWriter.WriteCData(translation.Translation);
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();
            }
        }
        /// <summary>
        /// The reader and writer share these element names, so renaming one breaks reading of files
        /// exported earlier.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_B1PRINT_REPORT_ACTION_LANGUAGE";
            public const string Code = "Code";
            public const string Type = "Type";
            public const string Translations = "Translations";
            public const string Translation = "Translation";
            public const string TranslationValue = "Value";
            public const string TranslationType = "TranslationType";
            public const string TranslationLanguage = "Language";
        }
    }
}
