/*
 * Reads a line-loop configuration from an SBO form or from XML, and writes it to a form, to XML or
 * to a user-defined object. The ConfigurationLineLoop model holds header settings plus two lists:
 * the SQL-condition line actions and the final-result rules. Each representation stores the header
 * as flat fields and each list as rows or entries. Forms and user-defined objects use U_BOY_LL_
 * field codes, and the XML uses the XmlStructure element names. Booleans travel as "Y"/"N" and
 * enums as their integer values. Both Get methods start from CreateEmptyInstance, so any field the
 * source lacks keeps the value that instance set.
 */
using System;
using System.Xml;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.LineLoop.Control
{
    public static class ImportExportController
    {
        #region Structure
        /// <summary>
        /// Element names for the XML form. GetXmlData matches them exactly in its switch statements
        /// and skips any other name without error. Changing a value here, spelling included,
        /// therefore leaves that field unread in earlier saved XML.
        /// </summary>
        private struct XmlStructure
        {
            public const string Uid = "LineLoop";
            public const string LineItemUid = "LineLoopLineItemUid";
            /// <summary>
            /// The string is used exactly as written, both when writing and when matching on read.
            /// </summary>
            public const string IgnoreLastLine = "LineLoopIgnorLastLine";
            public const string IgnoreTextLinesAndSubTotal = "LineLoopIgnorTextLineAndSubTotal";
            public const string Direction = "LineLoopDirection";
            public const string ConditionType = "LineLoopConditionType";
            public const string FreezeDuringLoop = "LineLoopConditionFreezeDurning";
            public const string NoConditionFirstPassUf = "LineLoopNoConditionFirstPassUf";
            public const string NoConditionLinePassUf = "LineLoopNoConditionLinePassUf";
            public const string NoConditionFinalResultValue = "LineLoopNoConditionFinalResultValue";
            public const string NoConditionFinalResultType = "LineLoopNoConditionFinalResultType";

            /// <summary>
            /// SQL-condition list: SqlConditionLines wraps the list, and each
            /// SqlConditionLinesEntry holds one line action's fields.
            /// </summary>
            public const string SqlConditionSql = "LineLoopSqlConditionSql";
            public const string SqlConditionLines = "LineLoopSqlConditionLines";
            public const string SqlConditionLinesEntry = "LineLoopSqlConditionLinesEntry";
            public const string SqlConditionLinesResult = "LineLoopSqlConditionLinesResult";
            public const string SqlConditionLinesFirstPassUf = "LineLoopSqlConditionLinesFirstPassUf";
            public const string SqlConditionLinesLinePassUf = "LineLoopSqlConditionLinesLinePassUf";
            public const string SqlConditionLinesFinalResultValue = "LineLoopSqlConditionLinesFinalResultValue";
            public const string SqlConditionLinesFinalResultType = "LineLoopSqlConditionLinesFinalResultType";
            public const string SqlConditionLinesBreakLoop = "LineLoopSqlConditionLinesBreakLoop";

            /// <summary>
            /// Final-result list, nested the same way: FinalResultLines wraps FinalResultLinesEntry
            /// elements. Constant names and string values differ in places, for example
            /// FinalResultLinesCompareValueType is stored as LineLoopFinalResultLinesValueType; the
            /// string is what reaches the XML.
            /// </summary>
            public const string FinalResultLines = "LineLoopFinalResultLines";
            public const string FinalResultLinesEntry = "LineLoopFinalResultLinesEntry";
            public const string FinalResultLinesCondition = "LineLoopFinalResultLinesCondition";
            public const string FinalResultLinesCompareValueType = "LineLoopFinalResultLinesValueType";
            public const string FinalResultLinesCompareType = "LineLoopFinalResultLinesCompareType";
            public const string FinalResultLinesCompareValue = "LineLoopFinalResultLinesCompareValue";
            public const string FinalResultLinesUniversalFunction = "LineLoopFinalResultLinesUniversalFunction";
        }
        #endregion Structure

        #region Form
        public static ConfigurationLineLoop GetFormData(SBO.UI.B1Form eventForm, SBO.UI.FormItems.B1DBDatasource dbds)
        {
            ConfigurationLineLoop lineLoop = ConfigurationLineLoop.CreateEmptyInstance();
            // Enum fields are stored as integers and cast without a range check, so a number with
            // no named member yields an unnamed enum value rather than an error.
            lineLoop.ConditionType = (ConfigurationLineLoopConditionType)dbds.GetValueAsInteger("U_BOY_LL_CT");
            // Only an exact "Y" reads as true; "N", an empty value or a lowercase "y" all give
            // false.
            lineLoop.IgnoreLastLine = dbds.GetValueAsString("U_BOY_LL_ILL") == "Y";
            lineLoop.IgnoreTextLinesAndSubTotals = dbds.GetValueAsString("U_BOY_LL_ITLST") == "Y";
            lineLoop.Direction = (ConfigurationLineLoopDirection) dbds.GetValueAsInteger("U_BOY_LL_DIR");
            lineLoop.LineItemUid = dbds.GetValueAsString("U_BOY_LL_IUID");
            lineLoop.NoCondition.LineLoopAction.FinalResult.Type = (ConfigurationLineLoopActionFinalResultType)dbds.GetValueAsInteger("U_BOY_LL_NCFRT");
            lineLoop.NoCondition.LineLoopAction.FinalResult.Value = dbds.GetValueAsString("U_BOY_LL_NCFRV");
            lineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction = dbds.GetValueAsString("U_BOY_LL_NCFPUF");
            lineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction = dbds.GetValueAsString("U_BOY_LL_NCLUF");
            lineLoop.SqlCondition.Sql = dbds.GetValueAsString("U_BOY_LL_SCSQL");
            lineLoop.FreezeDuringLineLoop = dbds.GetValueAsString("U_BOY_LL_FDLL") == "Y";


            // One ConfigurationLineLoopAction per row, appended in row order. With Size 0 the loop
            // does nothing, and LineActions stays as CreateEmptyInstance left it.
            SBO.UI.FormItems.B1DBDatasource dbdsSqlActionLines = eventForm.DBDatasources["@BOY_41_FUNC_L04"];
            for (int i = 0; i < dbdsSqlActionLines.Size; i++)
            {
                ConfigurationLineLoopAction lineAction = ConfigurationLineLoopAction.CreateEmptyInstance();
                // Line actions keep their final-result value in U_BOY_LL_FRVEX, while the
                // no-condition header keeps its own in U_BOY_LL_NCFRV.
                lineAction.BreakLoop = dbdsSqlActionLines.GetValueAsString("U_BOY_LL_BL", i) == "Y";
                lineAction.FinalResult.Type = (ConfigurationLineLoopActionFinalResultType)dbdsSqlActionLines.GetValueAsInteger("U_BOY_LL_FRT", i);
                lineAction.FinalResult.Value = dbdsSqlActionLines.GetValueAsString("U_BOY_LL_FRVEX", i);
                lineAction.UniversalFunctions.FirstPassUniversalFunction = dbdsSqlActionLines.GetValueAsString("U_BOY_LL_FPUF", i);
                lineAction.UniversalFunctions.LinePassUniversalFunction = dbdsSqlActionLines.GetValueAsString("U_BOY_LL_LUF", i);
                lineAction.Result = dbdsSqlActionLines.GetValueAsString("U_BOY_LL_RES", i);
                lineLoop.SqlCondition.LineActions.Add(lineAction);
            }

            // Final-result rules are read the same way, one per row, into FinalResults.
            SBO.UI.FormItems.B1DBDatasource dbdsFinalResultLines = eventForm.DBDatasources["@BOY_41_FUNC_L05"];
            for (int i = 0; i < dbdsFinalResultLines.Size; i++)
            {
                ConfigurationLineLoopFinalResult finalResult = ConfigurationLineLoopFinalResult.CreateEmptyInstance();
                finalResult.ConditionCompareType = (ConfigurationLineLoopFinalResultCompareType)dbdsFinalResultLines.GetValueAsInteger("U_BOY_LL_FRCT", i);
                finalResult.ConditionCompareValue = dbdsFinalResultLines.GetValueAsString("U_BOY_LL_FRCCV", i);
                finalResult.Condition = (ConfigurationLineLoopFinalResultCondition)dbdsFinalResultLines.GetValueAsInteger("U_BOY_LL_FRC", i);
                finalResult.UniversalFunctionToExecute = dbdsFinalResultLines.GetValueAsString("U_BOY_LL_FRUF", i);
                finalResult.ConditionCompareValueType = (ConfigurationLineLoopFinalResultCompareValueType)dbdsFinalResultLines.GetValueAsInteger("U_BOY_LL_FRCVT", i);
                lineLoop.FinalResults.Add(finalResult);
            }
            return lineLoop;
        }

        /// <summary>
        /// Counterpart of GetFormData. It writes the model into the header data source and rebuilds
        /// both child data sources. It then reloads the matrices named by matrixLineLoopSqlUid and
        /// matrixLineLoopFinalResultUid so they show the new rows. Booleans go to SetValue as bool,
        /// leaving their stored form to that method.
        /// </summary>
        public static void SetFormData(SBO.UI.B1Form eventForm, SBO.UI.FormItems.B1DBDatasource dbds, string matrixLineLoopSqlUid, string matrixLineLoopFinalResultUid, ConfigurationLineLoop lineLoop)
        {

            // Enums are written as their integer value, the same number GetFormData casts back.
            dbds.SetValue("U_BOY_LL_CT", Convert.ToInt32(lineLoop.ConditionType));
            dbds.SetValue("U_BOY_LL_ILL", lineLoop.IgnoreLastLine);
            dbds.SetValue("U_BOY_LL_ITLST", lineLoop.IgnoreTextLinesAndSubTotals);
            dbds.SetValue("U_BOY_LL_DIR", Convert.ToInt32(lineLoop.Direction));
            dbds.SetValue("U_BOY_LL_IUID", lineLoop.LineItemUid);
            dbds.SetValue("U_BOY_LL_NCFRT", Convert.ToInt32(lineLoop.NoCondition.LineLoopAction.FinalResult.Type));
            dbds.SetValue("U_BOY_LL_NCFRV", lineLoop.NoCondition.LineLoopAction.FinalResult.Value);
            dbds.SetValue("U_BOY_LL_NCFPUF", lineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction);
            dbds.SetValue("U_BOY_LL_NCLUF", lineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction);
            dbds.SetValue("U_BOY_LL_SCSQL", lineLoop.SqlCondition.Sql);
            dbds.SetValue("U_BOY_LL_FDLL", lineLoop.FreezeDuringLineLoop);

            SBO.UI.FormItems.B1DBDatasource dbdsSqlActionLines = eventForm.DBDatasources["@BOY_41_FUNC_L04"];
            // Clearing first removes every existing row, so the data source ends with exactly
            // LineActions.Count rows and no stale ones. InsertRecord(i) has to precede the
            // SetValue calls for row i, because those write to that index.
            dbdsSqlActionLines.Clear();
            for (int i = 0; i < lineLoop.SqlCondition.LineActions.Count; i++)
            {
                dbdsSqlActionLines.InsertRecord(i);
                ConfigurationLineLoopAction lineAction = lineLoop.SqlCondition.LineActions[i];
                dbdsSqlActionLines.SetValue("U_BOY_LL_BL", i, lineAction.BreakLoop);
                dbdsSqlActionLines.SetValue("U_BOY_LL_FRT", i, Convert.ToInt32(lineAction.FinalResult.Type));
                dbdsSqlActionLines.SetValue("U_BOY_LL_FRVEX", i, lineAction.FinalResult.Value);
                dbdsSqlActionLines.SetValue("U_BOY_LL_FPUF", i, lineAction.UniversalFunctions.FirstPassUniversalFunction);
                dbdsSqlActionLines.SetValue("U_BOY_LL_LUF", i, lineAction.UniversalFunctions.LinePassUniversalFunction);
                dbdsSqlActionLines.SetValue("U_BOY_LL_RES", i, lineAction.Result);
            }
            
            SBO.UI.FormItems.B1DBDatasource dbdsFinalResultLines = eventForm.DBDatasources["@BOY_41_FUNC_L05"];
            // Same clear-then-insert order for the final results; an empty FinalResults list
            // leaves the data source empty.
            dbdsFinalResultLines.Clear();
            for (int i = 0; i < lineLoop.FinalResults.Count; i++)
            {
                dbdsFinalResultLines.InsertRecord(i);
                ConfigurationLineLoopFinalResult finalResult = lineLoop.FinalResults[i];
                dbdsFinalResultLines.SetValue("U_BOY_LL_FRCT", i, Convert.ToInt32(finalResult.ConditionCompareType));
                dbdsFinalResultLines.SetValue("U_BOY_LL_FRCVT", i, Convert.ToInt32(finalResult.ConditionCompareValueType));
                dbdsFinalResultLines.SetValue("U_BOY_LL_FRC", i, Convert.ToInt32(finalResult.Condition));
                dbdsFinalResultLines.SetValue("U_BOY_LL_FRCCV", i, finalResult.ConditionCompareValue);
                dbdsFinalResultLines.SetValue("U_BOY_LL_FRUF", i, finalResult.UniversalFunctionToExecute);
            }

            // The matrices load only after both data sources are filled, since loading earlier
            // would show the old rows. Row headers are then renumbered with NumberReOrder to match
            // the rebuilt rows.
            SBO.UI.FormItems.B1Matrix matixSql = eventForm.Matrixes[matrixLineLoopSqlUid];
            matixSql.LoadFromDataSource();
            matixSql.UpdateRowHeaderNumbers(SBO.UI.FormItems.UpdateRowHeaderNumbersReasonForUpdate.NumberReOrder);

            SBO.UI.FormItems.B1Matrix matrixFinalResult = eventForm.Matrixes[matrixLineLoopFinalResultUid];
            matrixFinalResult.LoadFromDataSource();
            matrixFinalResult.UpdateRowHeaderNumbers(SBO.UI.FormItems.UpdateRowHeaderNumbersReasonForUpdate.NumberReOrder);
        }
        #endregion Form

        #region Xml
        /// <summary>
        /// Fills the model from the child elements of the first LineLoop element in dd, choosing
        /// the target field by element name. Element order does not matter, and unknown names are
        /// skipped. Without a LineLoop element the empty instance comes back unchanged.
        /// Convert.ToInt32 throws FormatException on text that is not an integer, such as an empty
        /// enum element.
        /// </summary>
        public static ConfigurationLineLoop GetXmlData(XmlDocument dd)
        {
            ConfigurationLineLoop lineLoop = ConfigurationLineLoop.CreateEmptyInstance();
            // Only llXml[0] is read; any further LineLoop elements in the same document are not.
            XmlNodeList llXml = dd.GetElementsByTagName(XmlStructure.Uid);
            if (llXml.Count > 0)
            {
                for (int i = 0; i < llXml[0].ChildNodes.Count; i++)
                {
                    string val = llXml[0].ChildNodes[i].InnerText;
                    string key = llXml[0].ChildNodes[i].Name;
                    switch (key)
                    {
                        case XmlStructure.ConditionType:
                            lineLoop.ConditionType = (ConfigurationLineLoopConditionType)Convert.ToInt32(val);
                            break;
                        case XmlStructure.IgnoreLastLine:
                            lineLoop.IgnoreLastLine = val == "Y";
                            break;
                        case XmlStructure.IgnoreTextLinesAndSubTotal:
                            lineLoop.IgnoreTextLinesAndSubTotals = val == "Y";
                            break;
                        case XmlStructure.Direction:
                            lineLoop.Direction = (ConfigurationLineLoopDirection)Convert.ToInt32(val);
                            break;
                        case XmlStructure.LineItemUid:
                            lineLoop.LineItemUid = val;
                            break;
                        case XmlStructure.NoConditionFinalResultType:
                            lineLoop.NoCondition.LineLoopAction.FinalResult.Type = (ConfigurationLineLoopActionFinalResultType)Convert.ToInt32(val);
                            break;
                        case XmlStructure.NoConditionFinalResultValue:
                            lineLoop.NoCondition.LineLoopAction.FinalResult.Value = val;
                            break;
                        case XmlStructure.NoConditionFirstPassUf:
                            lineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction = val;
                            break;
                        case XmlStructure.NoConditionLinePassUf:
                            lineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction = val;
                            break;
                        case XmlStructure.SqlConditionSql:
                            lineLoop.SqlCondition.Sql = val;
                            break;
                        case XmlStructure.FreezeDuringLoop:
                            lineLoop.FreezeDuringLineLoop = val == "Y";
                            break;
                        // Entries are found through dd.GetElementsByTagName, which searches the
                        // whole document. Every SqlConditionLinesEntry in dd is added in document
                        // order, not only those inside this element.
                        case XmlStructure.SqlConditionLines:
                            XmlNodeList sqlEntriesXml = dd.GetElementsByTagName(XmlStructure.SqlConditionLinesEntry);
                            for (int sqlLineNum = 0; sqlLineNum < sqlEntriesXml.Count; sqlLineNum++)
                            {
                                ConfigurationLineLoopAction ca = ConfigurationLineLoopAction.CreateEmptyInstance();
                                XmlNode entryNode = sqlEntriesXml[sqlLineNum];
                                for (int sqlEntryNo = 0; sqlEntryNo < entryNode.ChildNodes.Count; sqlEntryNo++)
                                {
                                    // key is reused here. The outer loop assigns it again at the
                                    // top of each pass, so overwriting it does not disturb the
                                    // outer switch.
                                    key = entryNode.ChildNodes[sqlEntryNo].Name;
                                    switch(key)
                                    {
                                        case XmlStructure.SqlConditionLinesBreakLoop:
                                            ca.BreakLoop = entryNode.ChildNodes[sqlEntryNo].InnerText == "Y";
                                            break;
                                        case XmlStructure.SqlConditionLinesFinalResultType:
                                            ca.FinalResult.Type = (ConfigurationLineLoopActionFinalResultType)Convert.ToInt32(entryNode.ChildNodes[sqlEntryNo].InnerText);
                                            break;
                                        case XmlStructure.SqlConditionLinesFinalResultValue:
                                            ca.FinalResult.Value = entryNode.ChildNodes[sqlEntryNo].InnerText;
                                            break;
                                        case XmlStructure.SqlConditionLinesFirstPassUf:
                                            ca.UniversalFunctions.FirstPassUniversalFunction = entryNode.ChildNodes[sqlEntryNo].InnerText;
                                            break;
                                        case XmlStructure.SqlConditionLinesLinePassUf:
                                            ca.UniversalFunctions.LinePassUniversalFunction  = entryNode.ChildNodes[sqlEntryNo].InnerText;
                                            break;
                                        case XmlStructure.SqlConditionLinesResult:
                                            ca.Result = entryNode.ChildNodes[sqlEntryNo].InnerText;
                                            break;
                                    }
                                }
                                lineLoop.SqlCondition.LineActions.Add(ca);
                            }
                            break;
                        // Final results are gathered the same way: every FinalResultLinesEntry in
                        // the document, each starting from CreateEmptyInstance so fields it lacks
                        // keep that instance's values.
                        case XmlStructure.FinalResultLines:
                            XmlNodeList finalResultEntriesXml = dd.GetElementsByTagName(XmlStructure.FinalResultLinesEntry);
                            for (int finalResultLineNum = 0; finalResultLineNum < finalResultEntriesXml.Count; finalResultLineNum++)
                            {
                                ConfigurationLineLoopFinalResult finalResult = ConfigurationLineLoopFinalResult.CreateEmptyInstance();
                                XmlNode entryNode = finalResultEntriesXml[finalResultLineNum];
                                for (int frEntryNo = 0; frEntryNo < entryNode.ChildNodes.Count; frEntryNo++)
                                {
                                    key = entryNode.ChildNodes[frEntryNo].Name;
                                    switch(key)
                                    {
                                        case XmlStructure.FinalResultLinesCompareType:
                                            finalResult.ConditionCompareType = (ConfigurationLineLoopFinalResultCompareType)Convert.ToInt32(entryNode.ChildNodes[frEntryNo].InnerText);
                                            break;
                                        case XmlStructure.FinalResultLinesCompareValue:
                                            finalResult.ConditionCompareValue = entryNode.ChildNodes[frEntryNo].InnerText;
                                            break;
                                        case XmlStructure.FinalResultLinesCompareValueType:
                                            finalResult.ConditionCompareValueType = (ConfigurationLineLoopFinalResultCompareValueType)Convert.ToInt32(entryNode.ChildNodes[frEntryNo].InnerText);
                                            break;
                                        case XmlStructure.FinalResultLinesCondition:
                                            finalResult.Condition = (ConfigurationLineLoopFinalResultCondition)Convert.ToInt32(entryNode.ChildNodes[frEntryNo].InnerText);
                                            break;
                                        case XmlStructure.FinalResultLinesUniversalFunction:
                                            finalResult.UniversalFunctionToExecute = entryNode.ChildNodes[frEntryNo].InnerText;
                                            break;
                                    }
                                }
                                lineLoop.FinalResults.Add(finalResult);
                            }
                            break;
                    }
                }
            }
            return lineLoop;
        }

        /// <summary>
        /// Writes the model as one LineLoop element at the writer's current position: header fields
        /// first, then SqlConditionLines with one entry per line action, then FinalResultLines with
        /// one entry per final result. Every element opened here is also closed, so the caller's
        /// own open elements stay balanced. Example: a Direction whose underlying value is 1 is
        /// written as "1", and GetXmlData reads it back through Convert.ToInt32 and a cast.
        /// </summary>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationLineLoop lineLoop)
        {
            tw.WriteStartElement(XmlStructure.Uid);

            tw.WriteElementString(XmlStructure.ConditionType, Convert.ToInt32(lineLoop.ConditionType).ToString());
            // "Y" or "N", which GetXmlData turns back into true only for "Y".
            tw.WriteElementString(XmlStructure.IgnoreLastLine, lineLoop.IgnoreLastLine ? "Y" : "N");
            tw.WriteElementString(XmlStructure.IgnoreTextLinesAndSubTotal, lineLoop.IgnoreTextLinesAndSubTotals ? "Y" : "N");
            tw.WriteElementString(XmlStructure.Direction, Convert.ToInt32(lineLoop.Direction).ToString());
            tw.WriteElementString(XmlStructure.LineItemUid, lineLoop.LineItemUid);
            tw.WriteElementString(XmlStructure.NoConditionFinalResultType, Convert.ToInt32(lineLoop.NoCondition.LineLoopAction.FinalResult.Type).ToString());
            tw.WriteElementString(XmlStructure.NoConditionFinalResultValue, lineLoop.NoCondition.LineLoopAction.FinalResult.Value);
            tw.WriteElementString(XmlStructure.NoConditionFirstPassUf, lineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction);
            tw.WriteElementString(XmlStructure.NoConditionLinePassUf, lineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction);
            tw.WriteElementString(XmlStructure.SqlConditionSql, lineLoop.SqlCondition.Sql);
            tw.WriteElementString(XmlStructure.FreezeDuringLoop, lineLoop.FreezeDuringLineLoop ? "Y" : "N");

            // The wrapper is written even for an empty list, giving an empty SqlConditionLines
            // element that GetXmlData reads as no entries.
            tw.WriteStartElement(XmlStructure.SqlConditionLines);
            foreach (ConfigurationLineLoopAction sqlCond in lineLoop.SqlCondition.LineActions)
            {
                tw.WriteStartElement(XmlStructure.SqlConditionLinesEntry);
                tw.WriteElementString(XmlStructure.SqlConditionLinesBreakLoop, sqlCond.BreakLoop ? "Y" : "N");
                tw.WriteElementString(XmlStructure.SqlConditionLinesFinalResultType, Convert.ToInt32(sqlCond.FinalResult.Type).ToString());
                tw.WriteElementString(XmlStructure.SqlConditionLinesFinalResultValue, sqlCond.FinalResult.Value);
                tw.WriteElementString(XmlStructure.SqlConditionLinesFirstPassUf, sqlCond.UniversalFunctions.FirstPassUniversalFunction);
                tw.WriteElementString(XmlStructure.SqlConditionLinesLinePassUf, sqlCond.UniversalFunctions.LinePassUniversalFunction);
                tw.WriteElementString(XmlStructure.SqlConditionLinesResult, sqlCond.Result);
                tw.WriteEndElement(); //XmlStructure.SqlConditionLinesEntry
            }
            tw.WriteEndElement(); // XmlStructure.SqlConditionLines

            tw.WriteStartElement(XmlStructure.FinalResultLines);
            foreach (ConfigurationLineLoopFinalResult finalResult in lineLoop.FinalResults)
            {
                tw.WriteStartElement(XmlStructure.FinalResultLinesEntry);
                tw.WriteElementString(XmlStructure.FinalResultLinesCompareType, Convert.ToInt32(finalResult.ConditionCompareType).ToString());
                tw.WriteElementString(XmlStructure.FinalResultLinesCompareValue, finalResult.ConditionCompareValue);
                tw.WriteElementString(XmlStructure.FinalResultLinesCompareValueType, Convert.ToInt32(finalResult.ConditionCompareValueType).ToString());
                tw.WriteElementString(XmlStructure.FinalResultLinesCondition, Convert.ToInt32(finalResult.Condition).ToString());
                tw.WriteElementString(XmlStructure.FinalResultLinesUniversalFunction, finalResult.UniversalFunctionToExecute);
                tw.WriteEndElement(); // XmlStructure.FinalResultLinesEntry
            }
            tw.WriteEndElement(); // XmlStructure.FinalResultLines
            // Closes the LineLoop element opened at the start.
            tw.WriteEndElement(); // XmlStructure.Uid
        }
        #endregion XmlHandling

        #region UdoHandling
        /// <summary>
        /// Copies configuration.LineLoop onto a user-defined object. Header fields use the same
        /// U_BOY_LL_ codes as the form, with booleans as "Y"/"N" and enums as integers. Each list
        /// goes to a child table, named BOY_41_FUNC_L04 and BOY_41_FUNC_L05 here without the @ that
        /// the form data source names carry. configuration.LineLoop must be set.
        /// </summary>
        public static void AddUdoObject(SBO.DI.B1UserObjectMasterData udo, Configuration configuration)
        {
            udo["U_BOY_LL_CT"].ValueAsInteger = Convert.ToInt32(configuration.LineLoop.ConditionType);
            udo["U_BOY_LL_DIR"].ValueAsInteger = Convert.ToInt32(configuration.LineLoop.Direction);
            udo["U_BOY_LL_ILL"].ValueAsString = configuration.LineLoop.IgnoreLastLine ? "Y" : "N";
            udo["U_BOY_LL_ITLST"].ValueAsString = configuration.LineLoop.IgnoreTextLinesAndSubTotals ? "Y" : "N";
            udo["U_BOY_LL_IUID"].ValueAsString = configuration.LineLoop.LineItemUid;
            udo["U_BOY_LL_NCFRT"].ValueAsInteger = Convert.ToInt32(configuration.LineLoop.NoCondition.LineLoopAction.FinalResult.Type);
            udo["U_BOY_LL_NCFRV"].ValueAsString = configuration.LineLoop.NoCondition.LineLoopAction.FinalResult.Value;
            udo["U_BOY_LL_NCFPUF"].ValueAsString = configuration.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction;
            udo["U_BOY_LL_NCLUF"].ValueAsString = configuration.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction;
            udo["U_BOY_LL_SCSQL"].ValueAsString = configuration.LineLoop.SqlCondition.Sql;
            udo["U_BOY_LL_FDLL"].ValueAsString = configuration.LineLoop.FreezeDuringLineLoop ? "Y" : "N";

            // One child line is added through Lines.Add for each line action, in list order; an
            // empty list adds none.
            SBO.DI.B1UserObjectChild udoChildSqlConditionLines = udo.Childs["BOY_41_FUNC_L04"];
            foreach (ConfigurationLineLoopAction sqlConditionLine in configuration.LineLoop.SqlCondition.LineActions)
            {
                SBO.DI.B1UserObjectLine sqlConLine = udoChildSqlConditionLines.Lines.Add();
                sqlConLine["U_BOY_LL_BL"].ValueAsString = sqlConditionLine.BreakLoop ? "Y" : "N";
                sqlConLine["U_BOY_LL_FRT"].ValueAsInteger = Convert.ToInt32(sqlConditionLine.FinalResult.Type);
                sqlConLine["U_BOY_LL_FRVEX"].ValueAsString = sqlConditionLine.FinalResult.Value;
                sqlConLine["U_BOY_LL_FPUF"].ValueAsString = sqlConditionLine.UniversalFunctions.FirstPassUniversalFunction;
                sqlConLine["U_BOY_LL_LUF"].ValueAsString = sqlConditionLine.UniversalFunctions.LinePassUniversalFunction;
                sqlConLine["U_BOY_LL_RES"].ValueAsString = sqlConditionLine.Result;
            }

            // Final results go to the second child table the same way, one line each, with the
            // same field codes the form uses.
            SBO.DI.B1UserObjectChild udoChildFinalResultLines = udo.Childs["BOY_41_FUNC_L05"];
            foreach(ConfigurationLineLoopFinalResult finalResultLine in configuration.LineLoop.FinalResults)
            {
                SBO.DI.B1UserObjectLine finalResultLineLoop = udoChildFinalResultLines.Lines.Add();
                finalResultLineLoop["U_BOY_LL_FRCT"].ValueAsInteger = Convert.ToInt32(finalResultLine.ConditionCompareType);
                finalResultLineLoop["U_BOY_LL_FRCVT"].ValueAsInteger = Convert.ToInt32(finalResultLine.ConditionCompareValueType);
                finalResultLineLoop["U_BOY_LL_FRC"].ValueAsInteger = Convert.ToInt32(finalResultLine.Condition);
                finalResultLineLoop["U_BOY_LL_FRCCV"].ValueAsString = finalResultLine.ConditionCompareValue;
                finalResultLineLoop["U_BOY_LL_FRUF"].ValueAsString = finalResultLine.UniversalFunctionToExecute;
            }
        }
        #endregion UdoHandling
    }
}
