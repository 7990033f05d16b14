/*
 * Moves validation configurations between an SAP Business One form's database datasources, XML
 * files on disk and the UDO store, using ValidationConfig as the common in-memory shape.
 * GetFormData and SetFormData map the header datasource "@BOY_40_CONFIG" field by field and the
 * lines datasource "@BOY_40_CONFIGLINES" row by row. GetXmlData and SetXmlData map the same object
 * to and from XML whose tag names come from XmlStructure. The public methods chain these halves:
 * Export goes form to file, Import goes file to form, Duplicate goes form to form after switching
 * to add mode, and ExportAll and GetConfigurationsFromFolder handle a whole folder. ImportAll
 * hands already parsed configurations to the UDO layer. The class holds no state, so each call
 * stands alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;
using UniversalFunctions.Control;
using ValidationSystem.LRF;
using ValidationSystem.Model;

namespace ValidationSystem.Control
{
    /// <summary>
    /// Static and stateless; the only thing shared between methods is the ValidationConfig instance
    /// passed along and the tag names in XmlStructure.
    /// </summary>
    public static class ImportExportController
    {
        /// <summary>
        /// Builds a fresh ValidationConfig from the form. Header fields are read without a row
        /// index, and every row of the lines datasource is scanned. The form is only read, never
        /// changed, so Export and Duplicate can call this on any form carrying both datasources.
        /// </summary>
        private static ValidationConfig GetFormData(B1Form eventForm)
        {
            ValidationConfig validationConfig = ValidationConfig.CreateEmptyConfiguration();
            B1DBDatasource configurationDbDataSource = eventForm.DBDatasources["@BOY_40_CONFIG"];
            B1DBDatasource configurationLinesDbDataSource = eventForm.DBDatasources["@BOY_40_CONFIGLINES"];

            // Integer columns are cast straight to enums, so a stored number with no matching enum
            // member still casts without error and is carried through unchanged.
            validationConfig.Trigger.ActionSuccess = (Validation3State)configurationDbDataSource.GetValueAsInteger("U_BOY_ACS");
            validationConfig.Trigger.BeforeAction = (Validation3State)configurationDbDataSource.GetValueAsInteger("U_BOY_BEA");
            validationConfig.Trigger.CharPressed = configurationDbDataSource.GetValueAsInteger("U_BOY_CHP");
            validationConfig.Trigger.CharPressedModifiers = (BoModifiersEnum)configurationDbDataSource.GetValueAsInteger("U_BOY_MODI");
            validationConfig.Trigger.ColumnUid = configurationDbDataSource.GetValueAsString("U_BOY_COL");
            validationConfig.Comments = configurationDbDataSource.GetValueAsString("U_BOY_COMM");
            validationConfig.Category = configurationDbDataSource.GetValueAsString("U_BOY_CATE");
            validationConfig.SqlCondition.Sql = configurationDbDataSource.GetValueAsString("U_BOY_ASQL");
            validationConfig.NoCondition.UniversalFunction = configurationDbDataSource.GetValueAsString("U_BOY_NUP");
            validationConfig.SimpleCondition.ColumnUid = configurationDbDataSource.GetValueAsString("U_BOY_SCOL");
            validationConfig.SimpleCondition.ConditionComparer = (ValidationComparer)configurationDbDataSource.GetValueAsInteger("U_BOY_SCOM");
            validationConfig.SimpleCondition.ItemUid = configurationDbDataSource.GetValueAsString("U_BOY_SITM");
            validationConfig.SimpleCondition.UniversalFunction = configurationDbDataSource.GetValueAsString("U_BOY_SUF");
            validationConfig.SimpleCondition.Value = configurationDbDataSource.GetValueAsString("U_BOY_SVAL");
            validationConfig.SimpleCondition.ValueType = (DynamicItemDataFormatType)configurationDbDataSource.GetValueAsInteger("U_BOY_STYP");
            validationConfig.ConditionType = (ValidationConditionType)configurationDbDataSource.GetValueAsInteger("U_BOY_TYPE");
            validationConfig.Trigger.EventType = (BoEventTypes)configurationDbDataSource.GetValueAsInteger("U_BOY_EVT");
            validationConfig.Trigger.FormMode = (ValidationFormMode)configurationDbDataSource.GetValueAsInteger("U_BOY_MODE");
            validationConfig.Trigger.FormType = configurationDbDataSource.GetValueAsString("U_BOY_FORM");
            validationConfig.Trigger.MenuUid = configurationDbDataSource.GetValueAsString("U_BOY_MENU");
            validationConfig.Trigger.InnerEvent = (Validation3State)configurationDbDataSource.GetValueAsInteger("U_BOY_INE");
            validationConfig.Trigger.ItemChanged = (Validation3State)configurationDbDataSource.GetValueAsInteger("U_BOY_ITC");
            validationConfig.Trigger.BubbleEvent = (Validation3State)configurationDbDataSource.GetValueAsInteger("U_BOY_BBE");
            validationConfig.Trigger.ItemUid = configurationDbDataSource.GetValueAsString("U_BOY_ITM");
            validationConfig.Name = configurationDbDataSource.GetValueAsString("U_BOY_NAME");
            validationConfig.Trigger.RowIndex = configurationDbDataSource.GetValueAsInteger("U_BOY_ROW");
            // PreventEventLooping goes through the datasource's boolean getter, while Active below
            // is compared to "Y" by hand; SetFormData writes both as booleans.
            validationConfig.Trigger.PreventEventLooping = configurationDbDataSource.GetValueAsBoolean("U_BOY_PREEVTLOOP");
            validationConfig.Sort = configurationDbDataSource.GetValueAsInteger("U_BOY_SORT");
            validationConfig.Users = configurationDbDataSource.GetValueAsString("U_BOY_USR");
            validationConfig.UserSetting = (UserSetting)configurationDbDataSource.GetValueAsInteger("U_BOY_USRS");
            // Only an exact "Y" counts as active; "y", "N" or an empty field all give false.
            validationConfig.Active = configurationDbDataSource.GetValueAsString("U_BOY_AKT") == "Y";

            // Walks every datasource row, including blank rows the matrix may hold, which is why
            // the filter below is needed.
            for (int i = 0; i < configurationLinesDbDataSource.Size; i++)
            {
                string conditionResult = configurationLinesDbDataSource.GetValueAsString("U_BOY_RES", i);
                string universalFunction = configurationLinesDbDataSource.GetValueAsString("U_BOY_UF", i);
                // A line is kept only when both the result and the universal function are
                // non-empty. A row with result "1" and no function is therefore dropped silently
                // rather than exported half-filled.
                if (conditionResult != string.Empty && universalFunction != string.Empty)
                {
                    ValidationConfigLine validationConfigLine = ValidationConfigLine.CreateEmptyLine();
                    validationConfigLine.ConditionResult = conditionResult;
                    validationConfigLine.UniversalFunction = universalFunction;

                    validationConfig.SqlCondition.ConditionResults.Add(validationConfigLine);
                }
            }

            GC.Collect();

            return validationConfig;
        }

        /// <summary>
        /// Writes a ValidationConfig into the form's datasources and then refreshes the matrix
        /// named by matrixUid from the lines datasource. Fields not written here keep whatever the
        /// form already held.
        /// </summary>
        private static void SetFormData(B1Form eventForm, string matrixUid, ValidationConfig validationConfig)
        {
            try
            {
                // Freezing stops the form from redrawing after every field assignment. The finally
                // block unfreezes it even if a step throws, so the form is never left frozen.
                eventForm.Freeze();

                B1DBDatasource configurationDbDataSource = eventForm.DBDatasources["@BOY_40_CONFIG"];
                B1DBDatasource configurationLinesDbDataSource = eventForm.DBDatasources["@BOY_40_CONFIGLINES"];

                configurationDbDataSource.SetValue("U_BOY_ACS", Convert.ToInt32(validationConfig.Trigger.ActionSuccess));
                configurationDbDataSource.SetValue("U_BOY_BEA", Convert.ToInt32(validationConfig.Trigger.BeforeAction));
                // A zero CharPressed is not written, so the field keeps its previous value.
                // Importing a file with TriggerCharPressed empty or 0 into a filled form leaves
                // the old key code in place.
                if (validationConfig.Trigger.CharPressed != 0)
                {
                    configurationDbDataSource.SetValue("U_BOY_CHP", validationConfig.Trigger.CharPressed);
                }
                configurationDbDataSource.SetValue("U_BOY_MODI", Convert.ToInt32(validationConfig.Trigger.CharPressedModifiers));
                configurationDbDataSource.SetValue("U_BOY_COL", validationConfig.Trigger.ColumnUid);
                configurationDbDataSource.SetValue("U_BOY_COMM", validationConfig.Comments);
                configurationDbDataSource.SetValue("U_BOY_CATE", validationConfig.Category);
                // The category check only warns. The value is still written on the next line, so
                // an import from another database goes on with an unknown category code.
                if (!string.IsNullOrEmpty(validationConfig.Category) && !ConfigurationCategoriesController.DoesCategoryWithCodeExist(validationConfig.Category))
                {
                    Notification.MessageBox(string.Format(Translation.CategoryWithCodeDoesNotExistInThisDatabase, validationConfig.Category));
                }
                configurationDbDataSource.SetValue("U_BOY_ASQL", validationConfig.SqlCondition.Sql);
                // Unknown universal functions are reported the same way, with a message box per
                // missing function, and are still stored.
                if (!string.IsNullOrEmpty(validationConfig.NoCondition.UniversalFunction) && !UniversalFunctionController.ExistUniversalFunction(validationConfig.NoCondition.UniversalFunction))
                {
                    Notification.MessageBox(string.Format(Translation.UniversalFunctionForNoConditionDoesNotExist, validationConfig.NoCondition.UniversalFunction));
                }
                configurationDbDataSource.SetValue("U_BOY_NUP", validationConfig.NoCondition.UniversalFunction);
                configurationDbDataSource.SetValue("U_BOY_SCOL", validationConfig.SimpleCondition.ColumnUid);
                configurationDbDataSource.SetValue("U_BOY_SCOM", Convert.ToInt32(validationConfig.SimpleCondition.ConditionComparer));
                configurationDbDataSource.SetValue("U_BOY_SITM", validationConfig.SimpleCondition.ItemUid);
                if (!string.IsNullOrEmpty(validationConfig.SimpleCondition.UniversalFunction) && !UniversalFunctionController.ExistUniversalFunction(validationConfig.SimpleCondition.UniversalFunction))
                {
                    Notification.MessageBox(string.Format(Translation.UniversalFunctionForSimpleConditionDoesNotExist, validationConfig.SimpleCondition.UniversalFunction));
                }
                configurationDbDataSource.SetValue("U_BOY_SUF", validationConfig.SimpleCondition.UniversalFunction);
                configurationDbDataSource.SetValue("U_BOY_SVAL", validationConfig.SimpleCondition.Value);
                configurationDbDataSource.SetValue("U_BOY_STYP", Convert.ToInt32(validationConfig.SimpleCondition.ValueType));
                configurationDbDataSource.SetValue("U_BOY_TYPE", Convert.ToInt32(validationConfig.ConditionType));
                configurationDbDataSource.SetValue("U_BOY_EVT", Convert.ToInt32(validationConfig.Trigger.EventType));
                configurationDbDataSource.SetValue("U_BOY_MODE", Convert.ToInt32(validationConfig.Trigger.FormMode));
                configurationDbDataSource.SetValue("U_BOY_FORM", validationConfig.Trigger.FormType);
                configurationDbDataSource.SetValue("U_BOY_INE", Convert.ToInt32(validationConfig.Trigger.InnerEvent));
                configurationDbDataSource.SetValue("U_BOY_ITC", Convert.ToInt32(validationConfig.Trigger.ItemChanged));
                configurationDbDataSource.SetValue("U_BOY_BBE", Convert.ToInt32(validationConfig.Trigger.BubbleEvent));
                configurationDbDataSource.SetValue("U_BOY_ITM", validationConfig.Trigger.ItemUid);
                configurationDbDataSource.SetValue("U_BOY_NAME", validationConfig.Name);
                // Same zero rule as CharPressed: a RowIndex of 0 leaves the existing row value
                // untouched.
                if (validationConfig.Trigger.RowIndex != 0)
                {
                    configurationDbDataSource.SetValue("U_BOY_ROW", validationConfig.Trigger.RowIndex);
                }
                configurationDbDataSource.SetValue("U_BOY_PREEVTLOOP", validationConfig.Trigger.PreventEventLooping);
                configurationDbDataSource.SetValue("U_BOY_SORT", validationConfig.Sort);
                configurationDbDataSource.SetValue("U_BOY_MENU", validationConfig.Trigger.MenuUid);
                configurationDbDataSource.SetValue("U_BOY_USR", validationConfig.Users);
                configurationDbDataSource.SetValue("U_BOY_USRS", Convert.ToInt32(validationConfig.UserSetting));
                configurationDbDataSource.SetValue("U_BOY_AKT", validationConfig.Active);

                // Clearing first means no old line survives the rewrite. Each condition result is
                // then inserted at its list index, so the datasource rows match the list order
                // exactly.
                configurationLinesDbDataSource.Clear();
                for (int i = 0; i < validationConfig.SqlCondition.ConditionResults.Count; i++)
                {
                    configurationLinesDbDataSource.InsertRecord(i);
                    configurationLinesDbDataSource.SetValue("U_BOY_RES", i, validationConfig.SqlCondition.ConditionResults[i].ConditionResult);
                    string universalFunction = validationConfig.SqlCondition.ConditionResults[i].UniversalFunction;
                    // Checked per line, so a file with three lines naming missing functions raises
                    // three separate message boxes before the matrix is shown.
                    if (!string.IsNullOrEmpty(universalFunction) && !UniversalFunctionController.ExistUniversalFunction(universalFunction))
                    {
                        Notification.MessageBox(string.Format(Translation.UniversalFunctionOnLinelevelDoesNotExist, universalFunction));
                    }
                    configurationLinesDbDataSource.SetValue("U_BOY_UF", i, universalFunction);
                }

                // The matrix shows the datasource only after LoadFromDataSource; without it the
                // rewritten lines stay invisible. Renumbering the row headers keeps them
                // sequential after the rows were replaced.
                B1Matrix matrix = eventForm.Matrixes[matrixUid];
                matrix.LoadFromDataSource();
                matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.AfterDelete);

                eventForm.Update();

                GC.Collect();
                return;
            }
            catch (Exception ex)
            {
                // Any failure comes out as a plain Exception whose text embeds the inner message;
                // the inner exception object is not attached.
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// True when the file loads as XML and holds at least one element with the root tag. A
        /// missing file, unreadable file or malformed XML gives false instead of throwing, so
        /// folder scans can skip unrelated files.
        /// </summary>
        public static bool IsB1ValidationConfig(string path)
        {
            XmlDocument xml = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that a file refers
            // to.
            xml.XmlResolver = null;
            try
            {
                xml.Load(path);

                // GetElementsByTagName searches the whole tree, so the root tag nested anywhere in
                // the document, not only as the top element, passes this check.
                return xml.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parses a file written by SetXmlData into a new ValidationConfig. Tags that are absent
        /// keep the defaults from CreateEmptyConfiguration, and unknown tags are ignored, so older
        /// or partial files still load.
        /// </summary>
        public static ValidationConfig GetXmlData(string path)
        {
            ValidationConfig configuration = ValidationConfig.CreateEmptyConfiguration();
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(path);

                if (xml.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid B1 Validation Configuration");
                }

                // Only the direct children of the first root-tag element are read. Their order
                // does not matter, and if a tag appears twice the later one wins because each case
                // simply assigns.
                XmlNode root = xml.GetElementsByTagName(XmlStructure.Root)[0];
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    XmlNode node = root.ChildNodes[i];
                    switch (node.Name)
                    {
                        case XmlStructure.Name:
                            configuration.Name = node.InnerText;
                            break;
                        case XmlStructure.Sort:
                            // Convert.ToInt32 throws on empty or non-numeric text. An empty Sort,
                            // and likewise an empty value for any enum tag except the two handled
                            // below, makes the whole parse fail with the wrapped error.
                            configuration.Sort = Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.Users:
                            configuration.Users = node.InnerText;
                            break;
                        case XmlStructure.UserSetting:
                            configuration.UserSetting = (UserSetting)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.Comments:
                            configuration.Comments = node.InnerText;
                            break;
                        case XmlStructure.Category:
                            configuration.Category = node.InnerText;
                            break;
                        case XmlStructure.TriggerItem:
                            configuration.Trigger.ItemUid = node.InnerText;
                            break;
                        case XmlStructure.TriggerColumn:
                            configuration.Trigger.ColumnUid = node.InnerText;
                            break;
                        case XmlStructure.TriggerRow:
                            // Empty text becomes "0" so a blank row is accepted. Through
                            // SetFormData, 0 then means the form's row field is left unchanged.
                            configuration.Trigger.RowIndex = Convert.ToInt32(node.InnerText == string.Empty ? "0" : node.InnerText);
                            break;
                        case XmlStructure.TriggerFormMode:
                            configuration.Trigger.FormMode = (ValidationFormMode)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.TriggerFormType:
                            configuration.Trigger.FormType = node.InnerText;
                            break;
                        case XmlStructure.TriggerEvent:
                            configuration.Trigger.EventType = (BoEventTypes)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.TriggerBeforeAction:
                            configuration.Trigger.BeforeAction = (Validation3State)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.TriggerActionSucess:
                            configuration.Trigger.ActionSuccess = (Validation3State)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.TriggerItemChanged:
                            configuration.Trigger.ItemChanged = (Validation3State)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.TriggerInnerEvent:
                            configuration.Trigger.InnerEvent = (Validation3State)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.TriggerBubbleEvent:
                            configuration.Trigger.BubbleEvent = (Validation3State)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.TriggerCharPressed:
                            // Same empty-to-zero rule as TriggerRow, feeding the same skip-on-zero
                            // behaviour in SetFormData.
                            configuration.Trigger.CharPressed = Convert.ToInt32(node.InnerText == string.Empty ? "0" : node.InnerText);
                            break;
                        case XmlStructure.TriggerCharPressedModifier:
                            configuration.Trigger.CharPressedModifiers = (BoModifiersEnum)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.TriggerMenuUid:
                            configuration.Trigger.MenuUid = node.InnerText;
                            break;
                        case XmlStructure.TriggerPreventEventLooping:
                            // Booleans are stored as "Y"/"N"; any other text, including "true",
                            // reads as false.
                            configuration.Trigger.PreventEventLooping = node.InnerText == "Y";
                            break;
                        case XmlStructure.Active:
                            configuration.Active = node.InnerText == "Y";
                            break;
                        case XmlStructure.ConditionType:
                            configuration.ConditionType = (ValidationConditionType)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.ConditionNoConditionUniversalFunction:
                            configuration.NoCondition.UniversalFunction = node.InnerText;
                            break;
                        case XmlStructure.ConditionSimpleItem:
                            configuration.SimpleCondition.ItemUid = node.InnerText;
                            break;
                        case XmlStructure.ConditionSimpleColumn:
                            configuration.SimpleCondition.ColumnUid = node.InnerText;
                            break;
                        case XmlStructure.ConditionSimpleCompareType:
                            configuration.SimpleCondition.ConditionComparer = (ValidationComparer)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.ConditionSimpleValue:
                            configuration.SimpleCondition.Value = node.InnerText;
                            break;
                        case XmlStructure.ConditionSimpleValueType:
                            configuration.SimpleCondition.ValueType = (DynamicItemDataFormatType)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.ConditionSimpleUniversalFunction:
                            configuration.SimpleCondition.UniversalFunction = node.InnerText;
                            break;
                        case XmlStructure.ConditionAdvancedSql:
                            configuration.SqlCondition.Sql = node.InnerText;
                            break;
                    }
                }

                // Entry elements are collected from the whole document, not only from inside
                // ConditionAdvancedResults. Within each entry only direct Result and
                // UniversalFunction children count, and the last of each wins.
                XmlNodeList conditionIncomes = xml.GetElementsByTagName(XmlStructure.ConditionAdvancedResultsEntry);
                for (int i = 0; i < conditionIncomes.Count; i++)
                {
                    XmlNode conditionIncome = conditionIncomes[i];
                    string income = string.Empty;
                    string universalFunction = string.Empty;
                    for (int j = 0; j < conditionIncome.ChildNodes.Count; j++)
                    {
                        switch (conditionIncome.ChildNodes[j].Name)
                        {
                            case XmlStructure.ConditionAdvancedResultsEntryResult:
                                income = conditionIncome.ChildNodes[j].InnerText;
                                break;
                            case XmlStructure.ConditionAdvancedResultsEntryUniversalFunction:
                                universalFunction = conditionIncome.ChildNodes[j].InnerText;
                                break;
                        }
                    }
                    // Same rule as GetFormData: an entry is added only when both parts are
                    // non-empty. An Entry with a Result but no UniversalFunction is skipped
                    // without error.
                    if (income != string.Empty && universalFunction != string.Empty)
                    {
                        ValidationConfigLine validationConfigLine = ValidationConfigLine.CreateEmptyLine();
                        validationConfigLine.ConditionResult = income;
                        validationConfigLine.UniversalFunction = universalFunction;

                        configuration.SqlCondition.ConditionResults.Add(validationConfigLine);
                    }
                }

                return configuration;
            }
            catch (Exception ex)
            {
                // Also wraps the "not a valid configuration" exception thrown above, so callers
                // see a single message shape for every parse failure.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Serialises a ValidationConfig to the file at path, creating it or overwriting an
        /// existing one. Encoding.Default depends on the runtime and system settings; the encoding
        /// is named in the XML declaration, which XmlDocument.Load uses when reading the file back.
        /// </summary>
        private static void SetXmlData(string path, ValidationConfig validationConfig)
        {
            XmlTextWriter xtw = new XmlTextWriter(path, Encoding.Default)
            {
                Formatting = Formatting.Indented
            };
            xtw.WriteStartDocument();
            xtw.WriteStartElement(XmlStructure.Root);
            // Elements are written in a fixed order, but GetXmlData matches by name, so the order
            // carries no meaning for reading.
            xtw.WriteElementString(XmlStructure.Comments, validationConfig.Comments);
            xtw.WriteElementString(XmlStructure.Category, validationConfig.Category);
            xtw.WriteElementString(XmlStructure.ConditionAdvancedSql, validationConfig.SqlCondition.Sql);
            xtw.WriteElementString(XmlStructure.ConditionNoConditionUniversalFunction, validationConfig.NoCondition.UniversalFunction);
            xtw.WriteElementString(XmlStructure.ConditionSimpleColumn, validationConfig.SimpleCondition.ColumnUid);
            // Enums are written as their integer values. Files therefore depend on the enums'
            // numbering, and renumbering an enum member changes what existing files mean.
            xtw.WriteElementString(XmlStructure.ConditionSimpleCompareType, Convert.ToInt32(validationConfig.SimpleCondition.ConditionComparer).ToString());
            xtw.WriteElementString(XmlStructure.ConditionSimpleItem, validationConfig.SimpleCondition.ItemUid);
            xtw.WriteElementString(XmlStructure.ConditionSimpleUniversalFunction, validationConfig.SimpleCondition.UniversalFunction);
            xtw.WriteElementString(XmlStructure.ConditionSimpleValue, validationConfig.SimpleCondition.Value);
            xtw.WriteElementString(XmlStructure.ConditionSimpleValueType, Convert.ToInt32(validationConfig.SimpleCondition.ValueType).ToString());
            xtw.WriteElementString(XmlStructure.ConditionType, Convert.ToInt32(validationConfig.ConditionType).ToString());
            xtw.WriteElementString(XmlStructure.Name, validationConfig.Name);
            xtw.WriteElementString(XmlStructure.Sort, validationConfig.Sort.ToString());
            xtw.WriteElementString(XmlStructure.TriggerActionSucess, Convert.ToInt32(validationConfig.Trigger.ActionSuccess).ToString());
            xtw.WriteElementString(XmlStructure.TriggerBeforeAction, Convert.ToInt32(validationConfig.Trigger.BeforeAction).ToString());
            // CharPressed and RowIndex are written even when 0, and GetXmlData reads "0" back to
            // 0.
            xtw.WriteElementString(XmlStructure.TriggerCharPressed, validationConfig.Trigger.CharPressed.ToString());
            xtw.WriteElementString(XmlStructure.TriggerCharPressedModifier, Convert.ToInt32(validationConfig.Trigger.CharPressedModifiers).ToString());
            xtw.WriteElementString(XmlStructure.TriggerColumn, validationConfig.Trigger.ColumnUid);
            xtw.WriteElementString(XmlStructure.TriggerEvent, Convert.ToInt32(validationConfig.Trigger.EventType).ToString());
            xtw.WriteElementString(XmlStructure.TriggerFormMode, Convert.ToInt32(validationConfig.Trigger.FormMode).ToString());
            xtw.WriteElementString(XmlStructure.TriggerFormType, validationConfig.Trigger.FormType);
            xtw.WriteElementString(XmlStructure.TriggerInnerEvent, Convert.ToInt32(validationConfig.Trigger.InnerEvent).ToString());
            xtw.WriteElementString(XmlStructure.TriggerItem, validationConfig.Trigger.ItemUid);
            xtw.WriteElementString(XmlStructure.TriggerItemChanged, Convert.ToInt32(validationConfig.Trigger.ItemChanged).ToString());
            xtw.WriteElementString(XmlStructure.TriggerBubbleEvent, Convert.ToInt32(validationConfig.Trigger.BubbleEvent).ToString());
            xtw.WriteElementString(XmlStructure.TriggerRow, validationConfig.Trigger.RowIndex.ToString());
            xtw.WriteElementString(XmlStructure.TriggerMenuUid, validationConfig.Trigger.MenuUid);
            // Written as "Y"/"N" to match the reader's exact "Y" comparison.
            xtw.WriteElementString(XmlStructure.TriggerPreventEventLooping, validationConfig.Trigger.PreventEventLooping ? "Y" : "N");
            xtw.WriteElementString(XmlStructure.Users, validationConfig.Users);
            xtw.WriteElementString(XmlStructure.UserSetting, Convert.ToInt32(validationConfig.UserSetting).ToString());
            xtw.WriteElementString(XmlStructure.Active, validationConfig.Active ? "Y" : "N");
            // Opens the container for the SQL condition result lines; each line becomes an Entry
            // with Result and UniversalFunction children.
            xtw.WriteStartElement(XmlStructure.ConditionAdvancedResults);
            foreach (ValidationConfigLine resultIncome in validationConfig.SqlCondition.ConditionResults)
            {
                xtw.WriteStartElement(XmlStructure.ConditionAdvancedResultsEntry);
                xtw.WriteElementString(XmlStructure.ConditionAdvancedResultsEntryResult, resultIncome.ConditionResult);
                xtw.WriteElementString(XmlStructure.ConditionAdvancedResultsEntryUniversalFunction, resultIncome.UniversalFunction);
                xtw.WriteEndElement();
            }
            // WriteEndDocument closes every element still open, here the results container and the
            // root, so no explicit end calls are needed for them.
            xtw.WriteEndDocument();
            xtw.Flush();
            xtw.Close();
        }

        /// <summary>
        /// Replaces each character the platform forbids in file names with '_'. For example,
        /// "Check: Price" becomes "Check_ Price" on Windows, where ':' is invalid.
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            // Aggregate runs one Replace per invalid character, threading the partly cleaned
            // string through each step.
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Writes whatever the form currently shows, including unsaved edits, because the values
        /// come from the datasources rather than the database.
        /// </summary>
        public static void Export(B1Form eventForm, string path)
        {
            ValidationConfig validationConfig = GetFormData(eventForm);

            SetXmlData(path, validationConfig);
        }

        /// <summary>
        /// Writes one file per configuration into folder, creating the folder first if needed. An
        /// existing file with the same name is overwritten.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<ValidationConfig> configurations)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            foreach (ValidationConfig validationConfig in configurations)
            {
                // For DocEntry 12, Name "Check: Price" and form type "139", the name is
                // "B1Validation - 12 - Check: Price (139).xml", which MakeNameFileSafe turns into
                // "B1Validation - 12 - Check_ Price (139).xml".
                string fileName = string.Format("B1Validation - {0} - {1} ({2}).xml", validationConfig.DocEntry, validationConfig.Name, validationConfig.Trigger.FormType);
                fileName = MakeNameFileSafe(fileName);
                // Joined with a backslash, so the path layout assumes Windows separators.
                SetXmlData(string.Format("{0}\\{1}", folder, fileName), validationConfig);
            }
        }

        /// <summary>
        /// Adds each configuration as a UDO object and returns true only when the user chose to
        /// stop after a failure. False means every item was attempted, even if some failed and the
        /// user chose to go on.
        /// </summary>
        public static bool ImportAll(IEnumerable<ValidationConfig> configurations)
        {
            try
            {
                bool cancel = false;
                foreach (ValidationConfig validationConfig in configurations)
                {
                    // The cancel flag is checked at the top of the next pass, so no further
                    // configuration is attempted once the user declines.
                    if (cancel)
                    {
                        break;
                    }
                    try
                    {
                        UdoController.AddUdoObject(validationConfig);
                    }
                    catch (Exception ex)
                    {
                        // A failed configuration is not retried. Answering yes moves on to the
                        // next one, and answering no ends the loop.
                        if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOfB1ValidationContinueImport, validationConfig.Name, ex.Message, Environment.NewLine)))
                        {
                            cancel = true;
                        }
                    }
                }
                return cancel;
            }
            finally
            {
                // Runs in finally so that configurations added before a cancel or an unexpected
                // exception are reloaded and the event filter includes their triggers.
                ConfigurationController.Refresh();
                SBO.QuariFen.Addon.SetupEventFilter();
            }
        }

        /// <summary>
        /// Copies the form's current configuration into a new record. The values are captured
        /// before SwitchToAdd so they can be written back after the mode change, through the same
        /// path an import uses.
        /// </summary>
        public static void Duplicate(B1Form eventForm, string matrixUid)
        {
            ValidationConfig validationConfig = GetFormData(eventForm);
            // Must come after GetFormData and before SetFormData; reordering would capture or
            // write values in the wrong mode.
            eventForm.SwitchToAdd();
            SetFormData(eventForm, matrixUid, validationConfig);
        }

        /// <summary>
        /// Parsing happens first, so a bad file throws before the form is touched, and only a
        /// successfully parsed configuration reaches SetFormData.
        /// </summary>
        public static void Import(string path, B1Form eventForm, string matrixUid)
        {
            ValidationConfig validationConfig = GetXmlData(path);

            SetFormData(eventForm, matrixUid, validationConfig);
        }

        /// <summary>
        /// Scans only the folder's top level, not subfolders. Files failing IsB1ValidationConfig
        /// are skipped, while a file that passes but then fails to parse throws and aborts the
        /// whole list. Each matching file is loaded twice, once to check and once to parse, and
        /// ToList forces this to happen immediately.
        /// </summary>
        public static List<ValidationConfig> GetConfigurationsFromFolder(string folderPath)
        {
            return Directory.GetFiles(folderPath).Where(IsB1ValidationConfig).Select(GetXmlData).ToList();
        }

        /// <summary>
        /// Tag names shared by the reader and the writer. Changing a value breaks reading of files
        /// already written with the old name.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_B1_VALIDATION_SYSTEM";
            public const string Name = "Name";
            public const string Sort = "Sort";
            public const string Users = "Users";
            public const string UserSetting = "UserSetting";
            public const string Comments = "Comments";
            public const string Category = "Category";
            public const string TriggerFormType = "TriggerFormType";
            public const string TriggerItem = "TriggerItem";
            public const string TriggerColumn = "TriggerColumn";
            public const string TriggerRow = "TriggerRow";
            public const string TriggerFormMode = "TriggerFormMode";
            public const string TriggerEvent = "TriggerEvent";
            public const string TriggerBeforeAction = "TriggerBeforeAction";
            /// <summary>
            /// The value is spelled as shown and existing files use that spelling, so it must stay
            /// as is for them to load.
            /// </summary>
            public const string TriggerActionSucess = "TriggerActionSucess";
            public const string TriggerItemChanged = "TriggerItemChanged";
            public const string TriggerInnerEvent = "TriggerInnerEvent";
            public const string TriggerBubbleEvent = "TriggerBubbleEvent";
            public const string TriggerCharPressed = "TriggerCharPressed";
            public const string TriggerCharPressedModifier = "TriggerCharPressedModifier";
            public const string TriggerMenuUid = "TriggerMenuUid";
            public const string TriggerPreventEventLooping = "TriggerPreventEventLooping";
            public const string Active = "Active";
            public const string ConditionType = "ConditionType";
            public const string ConditionNoConditionUniversalFunction = "ConditionNoConditionUniversalFunction";
            public const string ConditionSimpleItem = "ConditionSimpleItem";
            public const string ConditionSimpleColumn = "ConditionSimpleColumn";
            public const string ConditionSimpleCompareType = "ConditionSimpleCompareType";
            public const string ConditionSimpleValue = "ConditionSimpleValue";
            public const string ConditionSimpleValueType = "ConditionSimpleValueType";
            public const string ConditionSimpleUniversalFunction = "ConditionSimpleUniversalFunction";
            public const string ConditionAdvancedSql = "ConditionAdvancedSql";
            public const string ConditionAdvancedResults = "ConditionAdvancedResults";
            /// <summary>
            /// These three short names are matched with whole-document searches in GetXmlData, so
            /// an element with the same name elsewhere in a file would be picked up as well.
            /// </summary>
            public const string ConditionAdvancedResultsEntry = "Entry";
            public const string ConditionAdvancedResultsEntryResult = "Result";
            public const string ConditionAdvancedResultsEntryUniversalFunction = "UniversalFunction";
        }
    }
}
