/*
 * Moves report configurations between three places: the open configuration form's header and line
 * datasources, XML files, and ReportConfiguration model objects that are exported or added to the
 * UDO. Every transfer is staged through the single shared Data object. One private method fills
 * Data from a source, and a second writes Data out to the target, so each public entry point is a
 * read-then-write pair, for example GetFormData then SetXmlData for export, or GetXmlData then
 * SetFormData for import. Data is overwritten on each call, so one instance cannot run two
 * transfers at once. Lines without a Crystal Report definition are dropped whenever the form or an
 * XML file is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using B1Print.Model;
using B1Print.IXVONIX;
using Elderix.Utilities;
using SBO.UI;
using SBO.UI.FormItems;

namespace B1Print.Control.ImportExport {
    public class ReportConfigurationImportExportController {
        /// <summary>
        /// Shared staging buffer for every transfer, and public, so callers can see what the last
        /// read left in it. Its string fields stay null until the first Reset or assignment,
        /// because the constructor only creates the line list.
        /// </summary>
        public ReportConfigurationData Data;

        public ReportConfigurationImportExportController() {
            Data = new ReportConfigurationData();
        }

        /// <summary>
        /// Rebuilds Data from the form. The header values are read from the header datasource
        /// without a row index, and each line is read by row index from the line datasource. Reset
        /// runs first, so no header value or line from an earlier transfer survives.
        /// </summary>
        private void GetFormData(B1Form eventForm) {
            Data.Reset();

            B1DBDatasource mainForm = eventForm.DBDatasources["@BOY_85_REP_CONFIG"];
            Data.Description = mainForm.GetValueAsString("U_BOY_DESC");
            Data.Active = mainForm.GetValueAsString("U_BOY_ACTIVE");
            Data.ShowOnRightClick = mainForm.GetValueAsString("U_BOY_SHOW");
            Data.Category = mainForm.GetValueAsString("U_BOY_CATEGORY");
            Data.Type = mainForm.GetValueAsString("U_BOY_TYPE");

            B1DBDatasource matrixDatasource = eventForm.DBDatasources["@BOY_85_REP_CONFIGL"];

            // Walks every datasource row, including ones the user left without a report
            // definition; the check below filters those out.
            for (int i = 0; i < matrixDatasource.Size; i++) {
                string crystalReportDefinition = matrixDatasource.GetValueAsString("U_BOY_CRYSTAL", i);
                string addButtonAction = matrixDatasource.GetValueAsString("U_BOY_ADD", i);
                string documentPrintingAction = matrixDatasource.GetValueAsString("U_BOY_DOCPRINT", i);
                string emailButtonAction = matrixDatasource.GetValueAsString("U_BOY_EMAIL", i);
                string pdfButtonAction = matrixDatasource.GetValueAsString("U_BOY_PDF", i);
                string printButtonAction = matrixDatasource.GetValueAsString("U_BOY_PRINT", i);
                string printPreviewButtonAction = matrixDatasource.GetValueAsString("U_BOY_PREVIEW", i);
                string wordAction = matrixDatasource.GetValueAsString("U_BOY_WORD", i);
                string excelAction = matrixDatasource.GetValueAsString("U_BOY_EXCEL", i);
                string smsAction = matrixDatasource.GetValueAsString("U_BOY_SMS", i);
                string faxAction = matrixDatasource.GetValueAsString("U_BOY_FAX", i);

                // Rows with an empty Crystal Report definition are skipped. For three rows whose
                // definitions are A, empty and B, Data.Lines ends with two entries, A and B.
                if (!string.IsNullOrEmpty(crystalReportDefinition)) {
                    var dataline = new DataLine {
                        AddButtonAction = addButtonAction,
                        CrystalReportDefinition = crystalReportDefinition,
                        DocumentPrintingAction = documentPrintingAction,
                        EmailButtonAction = emailButtonAction,
                        PdfButtonAction = pdfButtonAction,
                        PrintButtonAction = printButtonAction,
                        PrintPreviewButtonAction = printPreviewButtonAction,
                        WordAction = wordAction,
                        ExcelAction = excelAction,
                        SmsAction = smsAction,
                        FaxAction = faxAction
                    };
                    Data.Lines.Add(dataline);
                }
            }

            GC.Collect();
        }

        /// <summary>
        /// Writes Data into the form in three steps: header fields first, then the line datasource
        /// is emptied and refilled row by row, and finally the matrix is reloaded and the form
        /// refreshed. Any failure is rethrown as a plain Exception that carries the original
        /// message in parentheses.
        /// </summary>
        private void SetFormData(B1Form eventForm, string matrixUid, string comboboxTypeUid) {
            try {
                B1DBDatasource mainForm = eventForm.DBDatasources["@BOY_85_REP_CONFIG"];

                mainForm.SetValue("U_BOY_ACTIVE", Data.Active);
                mainForm.SetValue("U_BOY_SHOW", Data.ShowOnRightClick);
                mainForm.SetValue("U_BOY_CATEGORY", Data.Category);
                // The type combo box's valid values depend on the category. They are rebuilt from
                // Data.Category after the category is set and before the type is written, so the
                // type is chosen from the list that belongs to the imported category.
                Dictionary<string, string> validvalues = CategoryAndTypeController.GetTypesAsValidValuesFromCategory(Data.Category);
                B1ComboBox combobox = eventForm.ComboBoxes[comboboxTypeUid];
                combobox.ValidValues.Clear();
                combobox.SetValidValues(validvalues);
                mainForm.SetValue("U_BOY_DESC", Data.Description);
                // For the CUSTOM category, the type must match the code of an existing custom mass
                // delivery configuration. If none has that code, the user gets a message and
                // U_BOY_TYPE keeps whatever value the form already had, while the rest of the data
                // is still written.
                if (Data.Category == "CUSTOM" && !MassDeliveryController.GetCustomConfigurations().Any(x => x.Code == Data.Type)) {
                    Notification.MessageBox(string.Format(Translation.TheCustomMassDeliveryDoesNotExist, Data.Type));
                } else {
                    mainForm.SetValue("U_BOY_TYPE", Data.Type);
                }

                B1DBDatasource matrixDatasource = eventForm.DBDatasources["@BOY_85_REP_CONFIGL"];
                // Clearing first means imported lines replace the existing rows instead of being
                // appended to them. InsertRecord(i) then adds one record per line at index i, so N
                // lines produce rows 0 to N-1.
                matrixDatasource.Clear();
                for (int i = 0; i < Data.Lines.Count; i++) {
                    matrixDatasource.InsertRecord(i);
                    matrixDatasource.SetValue("U_BOY_ADD", i, Data.Lines[i].AddButtonAction);
                    matrixDatasource.SetValue("U_BOY_CRYSTAL", i, Data.Lines[i].CrystalReportDefinition);
                    matrixDatasource.SetValue("U_BOY_DOCPRINT", i, Data.Lines[i].DocumentPrintingAction);
                    matrixDatasource.SetValue("U_BOY_EMAIL", i, Data.Lines[i].EmailButtonAction);
                    matrixDatasource.SetValue("U_BOY_PDF", i, Data.Lines[i].PdfButtonAction);
                    matrixDatasource.SetValue("U_BOY_PRINT", i, Data.Lines[i].PrintButtonAction);
                    matrixDatasource.SetValue("U_BOY_PREVIEW", i, Data.Lines[i].PrintPreviewButtonAction);
                    matrixDatasource.SetValue("U_BOY_WORD", i, Data.Lines[i].WordAction);
                    matrixDatasource.SetValue("U_BOY_EXCEL", i, Data.Lines[i].ExcelAction);
                    matrixDatasource.SetValue("U_BOY_SMS", i, Data.Lines[i].SmsAction);
                    matrixDatasource.SetValue("U_BOY_FAX", i, Data.Lines[i].FaxAction);
                }
                B1Matrix matrix = eventForm.Matrixes[matrixUid];
                // The matrix only shows the new rows after it reloads from the datasource. The row
                // header numbers are then refreshed for the new set of rows.
                matrix.LoadFromDataSource();
                matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Delete);

                eventForm.Update();

                GC.Collect();
            } catch (Exception exception) {
                throw new Exception("Error setting data (" + exception.Message + ")");
            }
        }

        /// <summary>
        /// Parses a report configuration XML file into Data. Header values are taken only from the
        /// root's direct children and are matched by element name. Their order therefore does not
        /// matter, unknown elements are ignored, and a repeated element keeps its last value. Any
        /// field absent from the file stays at the empty string that Reset set.
        /// </summary>
        public void GetXmlData(string path) {
            Data.Reset();

            try {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(path);

                // The root is found by tag name anywhere in the document, not only at the top, and
                // the first match is used.
                if (xmlDocument.GetElementsByTagName(XmlStructure.Root).Count != 0) {
                    XmlNode rootNode = xmlDocument.GetElementsByTagName(XmlStructure.Root)[0];

                    for (int i = 0; i < rootNode.ChildNodes.Count; i++) {
                        switch (rootNode.ChildNodes[i].Name) {
                            case XmlStructure.Description:
                                Data.Description = rootNode.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Category:
                                Data.Category = rootNode.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Type:
                                Data.Type = rootNode.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Active:
                                Data.Active = rootNode.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.ShowOnRightClick:
                                Data.ShowOnRightClick = rootNode.ChildNodes[i].InnerText;
                                break;
                        }
                    }

                    // Entry elements are collected from the whole document by tag name, not only
                    // from inside the Lines element that SetXmlData writes, so an Entry at any
                    // depth is read as a line.
                    XmlNodeList entryNodes = xmlDocument.GetElementsByTagName(XmlStructure.LinesEntry);

                    for (int i = 0; i < entryNodes.Count; i++) {
                        XmlNode entryNode = entryNodes[i];

                        // Each value defaults to empty, so an Entry that lacks some elements still
                        // yields a complete DataLine.
                        string crystalReportDefinition = string.Empty;
                        string printButtonAction = string.Empty;
                        string printPreviewButtonAction = string.Empty;
                        string addButtonAction = string.Empty;
                        string emailButtonAction = string.Empty;
                        string pdfButtonAction = string.Empty;
                        string wordButtonAction = string.Empty;
                        string excelButtonAction = string.Empty;
                        string documentPrintingAction = string.Empty;
                        string smsButtonAction = string.Empty;
                        string faxButtonAction = string.Empty;

                        for (int j = 0; j < entryNode.ChildNodes.Count; j++) {
                            switch (entryNode.ChildNodes[j].Name) {
                                case XmlStructure.LinesEntryCrystalReportDefinition:
                                    crystalReportDefinition = entryNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.LinesEntryPrintButtonAction:
                                    printButtonAction = entryNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.LinesEntryPrintPreviewButtonAction:
                                    printPreviewButtonAction = entryNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.LinesEntryAddButtonAction:
                                    addButtonAction = entryNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.LinesEntryEmailButtonAction:
                                    emailButtonAction = entryNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.LinesEntryPdfButtonAction:
                                    pdfButtonAction = entryNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.LinesEntryWordButtonAction:
                                    wordButtonAction = entryNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.LinesEntryExcelButtonAction:
                                    excelButtonAction = entryNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.LinesEntryDocumentPrintingAction:
                                    documentPrintingAction = entryNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.LinesEntrySmsButtonAction:
                                    smsButtonAction = entryNode.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.LinesEntryFaxButtonAction:
                                    faxButtonAction = entryNode.ChildNodes[j].InnerText;
                                    break;
                            }
                        }

                        // As with the form read, an Entry whose CrystalReportDefinition is missing
                        // or has empty text is skipped.
                        if (!string.IsNullOrEmpty(crystalReportDefinition)) {
                            var line = new DataLine {
                                AddButtonAction = addButtonAction,
                                CrystalReportDefinition = crystalReportDefinition,
                                DocumentPrintingAction = documentPrintingAction,
                                EmailButtonAction = emailButtonAction,
                                PdfButtonAction = pdfButtonAction,
                                PrintButtonAction = printButtonAction,
                                PrintPreviewButtonAction = printPreviewButtonAction,
                                WordAction = wordButtonAction,
                                ExcelAction = excelButtonAction,
                                SmsAction = smsButtonAction,
                                FaxAction = faxButtonAction
                            };
                            Data.Lines.Add(line);
                        }
                    }
                } else {
                    // This exception is raised inside the try, so the catch below wraps it as
                    // well. The caller sees "Error parsing XML File (XML File does not appear to
                    // be a valid B1 Print Report Configuration)".
                    throw new Exception("XML File does not appear to be a valid B1 Print Report Configuration");
                }
            } catch (Exception exception) {
                // Load errors such as a missing file or malformed XML also arrive here and are
                // rethrown with their message in parentheses. The form is never touched by this
                // method, so ImportFromXml stops before writing anything.
                throw new Exception("Error parsing XML File (" + exception.Message + ")");
            }
        }

        /// <summary>
        /// Element names shared by the writer and the reader. Renaming one changes the file format,
        /// and files exported earlier would then silently lose that field on import, because
        /// unknown elements are ignored.
        /// </summary>
        private struct XmlStructure {
            public const string Root = "BOY_B1PRINT_REPORT_CONFIGURATION";
            public const string Description = "Description";
            public const string Category = "Category";
            public const string Type = "Type";
            public const string Active = "Active";
            public const string ShowOnRightClick = "ShowOnRightClick";

            /// <summary>
            /// Written by SetXmlData as the container of the Entry elements. GetXmlData never looks
            /// it up, because it finds Entry elements by tag name directly.
            /// </summary>
            public const string Lines = "Lines";

            public const string LinesEntry = "Entry";
            public const string LinesEntryCrystalReportDefinition = "CrystalReportDefinition";
            public const string LinesEntryPrintButtonAction = "PrintButtonAction";
            public const string LinesEntryPrintPreviewButtonAction = "PrintPreviewButtonAction";
            public const string LinesEntryAddButtonAction = "AddButtonAction";
            public const string LinesEntryEmailButtonAction = "EmailButtonAction";
            public const string LinesEntryPdfButtonAction = "PdfButtonAction";
            public const string LinesEntryWordButtonAction = "WordButtonAction";
            public const string LinesEntryExcelButtonAction = "ExcelButtonAction";
            public const string LinesEntryDocumentPrintingAction = "DocumentPrintingAction";
            public const string LinesEntrySmsButtonAction = "SmsButtonAction";
            public const string LinesEntryFaxButtonAction = "FaxButtonAction";
        }

        /// <summary>
        /// Writes Data as an indented XML file at path, replacing any file already there. The
        /// header elements are written in a different order than GetXmlData lists them, which has
        /// no effect because the reader matches by name. The writer uses Encoding.Default, so the
        /// bytes depend on the machine's default encoding. The XML declaration records that
        /// encoding for the reader.
        /// </summary>
        private void SetXmlData(string path) {
            var xmlTextWriter = new XmlTextWriter(path, Encoding.Default) {
                Formatting = Formatting.Indented
            };

            xmlTextWriter.WriteStartDocument();

            xmlTextWriter.WriteStartElement(XmlStructure.Root);

            xmlTextWriter.WriteElementString(XmlStructure.Active, Data.Active);
            xmlTextWriter.WriteElementString(XmlStructure.ShowOnRightClick, Data.ShowOnRightClick);
            xmlTextWriter.WriteElementString(XmlStructure.Category, Data.Category);
            xmlTextWriter.WriteElementString(XmlStructure.Description, Data.Description);
            xmlTextWriter.WriteElementString(XmlStructure.Type, Data.Type);

            xmlTextWriter.WriteStartElement(XmlStructure.Lines);
            // Every line in Data is written, including one with an empty definition. On reimport
            // such a line is dropped by the check in GetXmlData.
            foreach (DataLine line in Data.Lines) {
                xmlTextWriter.WriteStartElement(XmlStructure.LinesEntry);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntryAddButtonAction, line.AddButtonAction);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntryCrystalReportDefinition,
                                                 line.CrystalReportDefinition);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntryDocumentPrintingAction,
                                                 line.DocumentPrintingAction);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntryEmailButtonAction, line.EmailButtonAction);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntryPdfButtonAction, line.PdfButtonAction);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntryPrintButtonAction, line.PrintButtonAction);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntryPrintPreviewButtonAction,
                                                 line.PrintPreviewButtonAction);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntryWordButtonAction, line.WordAction);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntryExcelButtonAction, line.ExcelAction);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntrySmsButtonAction, line.SmsAction);
                xmlTextWriter.WriteElementString(XmlStructure.LinesEntryFaxButtonAction, line.FaxAction);
                xmlTextWriter.WriteEndElement();
            }

            // WriteEndDocument closes every element still open, here Lines and the root, so no
            // explicit WriteEndElement is needed for either.
            xmlTextWriter.WriteEndDocument();

            // Flush and Close push out the buffered output and release the file, so it can be read
            // back or overwritten straight away.
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }

        /// <summary>
        /// Writes one XML file per configuration into folder, creating the folder when it does not
        /// exist. Each configuration is mapped into Data, written with SetXmlData, and then Data is
        /// reset. Values from one configuration therefore never carry into the next file, and Data
        /// is left empty afterwards.
        /// </summary>
        public void ExportAll(string folder, IEnumerable<ReportConfiguration> configurationsToExport) {
            if (!Directory.Exists(folder)) {
                Directory.CreateDirectory(folder);
            }

            foreach (ReportConfiguration reportConfiguration in configurationsToExport) {
                // The file name is "<DocEntry> - <Description>.xml", with every character that is
                // invalid in file names replaced by an underscore. For DocEntry 12 and description
                // "Invoice A/B" the file is "12 - Invoice A_B.xml".
                string filename = MakeNameFileSafe(string.Format("{0} - {1}.xml", reportConfiguration.DocEntry,
                                                                 reportConfiguration.Description));

                // Booleans become the "Y"/"N" text used by the form datasource and the XML.
                // CreateReportConfigurationObjectFromDataObject turns only an exact "Y" back into
                // true.
                Data.Active = reportConfiguration.Active
                                  ? "Y"
                                  : "N";
                Data.ShowOnRightClick = reportConfiguration.ShowOnRightClick
                                            ? "Y"
                                            : "N";
                Data.Description = reportConfiguration.Description;
                Data.Type = reportConfiguration.Type.Code;
                Data.Category = reportConfiguration.Type.Category.Code;
                List<ReportConfigurationLine> reportConfigurationLines = reportConfiguration.Lines;
                var list = new List<DataLine>();

                foreach (ReportConfigurationLine configurationLine in reportConfigurationLines) {
                    var dataLine = new DataLine();

                    // Each referenced object is reduced to its Code through IfNotNull and Return,
                    // with string.Empty as the fallback argument. The DataLine fields therefore
                    // hold plain codes rather than objects.
                    dataLine.CrystalReportDefinition =
                        configurationLine.IfNotNull(x => x.CrystalReportDefinition).Return(x => x.Code,
                                                                                           string.Empty);
                    dataLine.PrintButtonAction =
                        configurationLine.IfNotNull(x => x.PrintAction).Return(x => x.Code, string.Empty);
                    dataLine.PrintPreviewButtonAction =
                        configurationLine.IfNotNull(x => x.PreviewAction).Return(x => x.Code, string.Empty);
                    dataLine.AddButtonAction =
                        configurationLine.IfNotNull(x => x.AddAction).Return(x => x.Code, string.Empty);
                    dataLine.EmailButtonAction =
                        configurationLine.IfNotNull(x => x.EmailAction).Return(x => x.Code, string.Empty);
                    dataLine.PdfButtonAction =
                        configurationLine.IfNotNull(x => x.PdfAction).Return(x => x.Code, string.Empty);
                    dataLine.DocumentPrintingAction =
                        configurationLine.IfNotNull(x => x.DocumentPrintingAction).Return(x => x.Code, string.Empty);
                    dataLine.WordAction =
                        configurationLine.IfNotNull(x => x.WordAction).Return(x => x.Code, string.Empty);
                    dataLine.ExcelAction =
                        configurationLine.IfNotNull(x => x.ExcelAction).Return(x => x.Code, string.Empty);
                    dataLine.SmsAction =
                        configurationLine.IfNotNull(x => x.SmsAction).Return(x => x.Code, string.Empty);
                    dataLine.FaxAction =
                        configurationLine.IfNotNull(x => x.FaxAction).Return(x => x.Code, string.Empty);

                    list.Add(dataLine);
                }

                // The list is replaced rather than added to, so no lines from an earlier use of
                // Data are carried over.
                Data.Lines = list;

                SetXmlData(string.Format("{0}\\{1}", folder, filename));

                Data.Reset();
            }
        }

        /// <summary>
        /// Form to XML. GetFormData must run first because SetXmlData writes whatever Data
        /// currently holds.
        /// </summary>
        public void ExportToXml(B1Form eventForm, string path) {
            GetFormData(eventForm);
            SetXmlData(path);
        }

        /// <summary>
        /// XML to form. SetFormData runs only if GetXmlData returns normally; a parse failure
        /// throws before the form is changed.
        /// </summary>
        public void ImportFromXml(string path, B1Form eventForm, string matrixUid, string comboboxTypeUid) {
            GetXmlData(path);
            SetFormData(eventForm, matrixUid, comboboxTypeUid);
        }

        /// <summary>
        /// Adds one new UDO record per file, one file at a time, and overwrites Data for each file.
        /// A file that fails to parse throws out of the loop. Files earlier in the list have
        /// already been added, and later ones are not processed.
        /// </summary>
        public void ImportAll(List<string> files) {
            foreach (string file in files) {
                GetXmlData(file);
                ReportConfigurationController.AddReportConfigurationToUdo(CreateReportConfigurationObjectFromDataObject
                                                                              ());
            }
        }

        /// <summary>
        /// Builds a ReportConfiguration from Data so it can be added. Active and ShowOnRightClick
        /// become true only for an exact, case-sensitive "Y". An empty value, as left by Reset when
        /// the XML lacked the element, gives false.
        /// </summary>
        private ReportConfiguration CreateReportConfigurationObjectFromDataObject() {
            List<ReportConfigurationLine> lines = CreateReportConfigurationLineFromDataLines();
            bool active = Data.Active.Equals("Y");
            bool showonrightclick = Data.ShowOnRightClick.Equals("Y");
            var configuration = new ReportConfiguration(-1, CreateReportConfigurationTypeFromDataObject(),
                                                        Data.Description, lines, false, active, showonrightclick);
            return configuration;
        }

        /// <summary>
        /// The type and category carry only their codes. The category is built with null as its
        /// second argument, so nothing beyond the code read from the file is filled in here.
        /// </summary>
        private ReportConfigurationType CreateReportConfigurationTypeFromDataObject() {
            var type = new ReportConfigurationType() {
                Code = Data.Type,
                Category = new ReportConfigurationCategory(Data.Category, null)
            };
            return type;
        }

        /// <summary>
        /// Converts each DataLine into a ReportConfigurationLine. Every code, empty ones included,
        /// is wrapped in a new CrystalReportDefinition or ReportAction object, so each of these
        /// properties is set to an object rather than left null.
        /// </summary>
        private List<ReportConfigurationLine> CreateReportConfigurationLineFromDataLines() {
            var list = new List<ReportConfigurationLine>();

            foreach (DataLine dataLine in Data.Lines) {
                var line = new ReportConfigurationLine();

                line.CrystalReportDefinition = new CrystalReportDefinition() {
                    Code = dataLine.CrystalReportDefinition
                };
                line.PrintAction = new ReportAction() {
                    Code = dataLine.PrintButtonAction
                };
                line.PreviewAction = new ReportAction() {
                    Code = dataLine.PrintPreviewButtonAction
                };
                line.AddAction = new ReportAction() {
                    Code = dataLine.AddButtonAction
                };
                line.EmailAction = new ReportAction() {
                    Code = dataLine.EmailButtonAction
                };
                line.PdfAction = new ReportAction() {
                    Code = dataLine.PdfButtonAction
                };
                line.DocumentPrintingAction = new ReportAction() {
                    Code = dataLine.DocumentPrintingAction
                };
                line.WordAction = new ReportAction() {
                    Code = dataLine.WordAction
                };
                line.ExcelAction = new ReportAction() {
                    Code = dataLine.ExcelAction
                };
                line.SmsAction = new ReportAction() {
                    Code = dataLine.SmsAction
                };
                line.FaxAction = new ReportAction() {
                    Code = dataLine.FaxAction
                };

                list.Add(line);
            }
            return list;
        }

        /// <summary>
        /// Copies the current record into a new one. The form is read into Data first, then
        /// switched to add mode, then Data is written back, so the new record starts with the same
        /// header and lines. Reading must come before SwitchToAdd so the values come from the
        /// record being duplicated.
        /// </summary>
        public void Duplicate(B1Form eventForm, string matrixUid, string comboboxTypeUid) {
            GetFormData(eventForm);
            eventForm.SwitchToAdd();
            SetFormData(eventForm, matrixUid, comboboxTypeUid);
        }

        /// <summary>
        /// Aggregate passes the name through one Replace call per invalid character, each call
        /// working on the previous result. For "a:b?c" on Windows, this gives "a_b_c".
        /// </summary>
        private static string MakeNameFileSafe(string filename) {
            /** 
         * Replaces any invalid character with an underscore
         */
            return Path.GetInvalidFileNameChars()
                .Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Returns true only when the file loads as XML and contains the root element somewhere. A
        /// missing, unreadable or malformed file returns false instead of throwing.
        /// </summary>
        public static bool IsReportConfigurationXml(string path) {
            var xmlDocument = new XmlDocument();
            try {
                xmlDocument.Load(path);
                return (xmlDocument.GetElementsByTagName(XmlStructure.Root).Count != 0);
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Flat, text-only form of one configuration as held in the form datasources and the XML
        /// files. Active and ShowOnRightClick hold text codes, with "Y" meaning true.
        /// </summary>
        public class ReportConfigurationData {
            public string Description;
            public string Category;
            public string Type;
            public string Active;
            public List<DataLine> Lines;
            public string ShowOnRightClick;

            public ReportConfigurationData() {
                Lines = new List<DataLine>();
            }

            /// <summary>
            /// Sets every string field to empty and gives Lines a new list instead of clearing the
            /// old one. A list a caller took from Data earlier therefore keeps its entries.
            /// </summary>
            internal void Reset() {
                Description = string.Empty;
                Category = string.Empty;
                Type = string.Empty;
                Active = string.Empty;
                ShowOnRightClick = string.Empty;
                Lines = new List<DataLine>();
            }
        }

        /// <summary>
        /// One matrix row: the Crystal Report definition code plus one action code per button or
        /// output channel. Each is stored as text, just as in the U_BOY_ datasource columns and the
        /// XML Entry elements.
        /// </summary>
        public class DataLine {
            public string CrystalReportDefinition;
            public string PrintButtonAction;
            public string PrintPreviewButtonAction;
            public string AddButtonAction;
            public string EmailButtonAction;
            public string PdfButtonAction;
            public string DocumentPrintingAction;
            public string WordAction;
            public string ExcelAction;
            public string SmsAction;
            public string FaxAction;
        }
    }
}
