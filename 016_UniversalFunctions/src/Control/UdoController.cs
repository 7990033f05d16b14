/*
 * Builds records of two user-defined objects and adds them to the database, and removes function
 * records by key. AddUdoObject for a Configuration fills the header columns, lets the matching
 * type's controller fill its own fields and child lines, then adds single lines to the other child
 * tables before adding the record. The overload for UniversalFunctionBatch writes a batch record
 * and stores flags as "Y" or "N". RemoveUdo removes function records whose keys exist and skips
 * the rest.
 */
using System;
using System.Collections.Generic;
using SBO.DI;
using SBO.UI.FormItems;
using SBO.UI;
using UniversalFunctions.Model;
using Shared.Control;

namespace UniversalFunctions.Control
{
    public static class UdoController
    {
        /// <summary>
        /// Used by ImportExportController.ImportAll with assignNewCode false, because ImportAll
        /// settles the codes itself.
        /// </summary>
        public static void AddUdoObject(Configuration configuration, bool assignNewCode)
        {
            var doc = new B1UserObjectMasterData("BOY_41_FUNCTIONS");
            // When assignNewCode is true, the stored code comes from
            // ConfigurationController.GetNextCode(null) and configuration.Code is not changed.
            doc["Code"].ValueAsString = (assignNewCode) ? ConfigurationController.GetNextCode(null) : configuration.Code;
            doc["Name"].ValueAsString = configuration.Name;
            doc["U_BOY_FUNC"].ValueAsString = configuration.Function;
            doc["U_BOY_RMKS"].ValueAsString = configuration.Remarks;
            doc["U_BOY_CATE"].ValueAsString = configuration.Category;

            // A category that does not exist only shows a message; the value is still stored.
            if (!string.IsNullOrEmpty(configuration.Category) && !Shared.Control.ConfigurationCategoriesController.DoesCategoryWithCodeExist(configuration.Category))
            {
                SBO.UI.Notification.MessageBox(String.Format(LRF.Translation.CategoryWithCodeDoesNotExistInThisDatabase, configuration.Category));
            }

            // The record is added only inside this branch, so a configuration with an empty
            // function type is never written.
            if (configuration.Function != string.Empty)
            {
                // A non-numeric function type throws FormatException here, before anything is
                // added.
                var type = Convert.ToInt32(configuration.Function);
                switch (type)
                {
                    case UniversalFunctionTypes.ContentCreator:
                        // Each type controller gets the document and the whole configuration and
                        // fills its own part of it.
                        Functions.ContentCreator.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.CrystalReport:
                        Functions.CrystalReport.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.DynamicCode:
                        Functions.DynamicCode.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.ExternalLauncher:
                        Functions.ExternalLauncher.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.LineLoop:
                        Functions.LineLoop.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.Macro:
                        Functions.Macro.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.Message:
                        Functions.Message.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.MustHaveValue:
                        Functions.MustHaveValue.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.SqlReport:
                        Functions.SqlReport.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.FileExporter:
                        Functions.FileExporter.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.FileImporter:
                        Functions.FileImporter.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                    case UniversalFunctionTypes.Dashboard:
                        Functions.Dashboard.Control.ImportExportController.AddUdoObject(doc, configuration);
                        break;
                }

                // These checks read the other types' sections (ContentCreator, CrystalReport,
                // LineLoop, MustHaveSpecificValue), so those sections must be non-null objects
                // even when they are unused. For each child table of a type other than this one,
                // one line is added when that section has no lines.
                if (type != UniversalFunctionTypes.ContentCreator && configuration.ContentCreator.Lines.Count == 0)
                {
                    doc.Childs["BOY_41_FUNC_L02"].Lines.Add();
                }
                if (type != UniversalFunctionTypes.CrystalReport && configuration.CrystalReport.Parameters.Count == 0)
                {
                    doc.Childs["BOY_41_FUNC_L03"].Lines.Add();
                }
                if (type != UniversalFunctionTypes.LineLoop)
                {
                    if (configuration.LineLoop.FinalResults.Count == 0)
                    {
                        doc.Childs["BOY_41_FUNC_L05"].Lines.Add();
                    }
                    if (configuration.LineLoop.SqlCondition.LineActions.Count == 0)
                    {
                        doc.Childs["BOY_41_FUNC_L04"].Lines.Add();
                    }
                }
                if (type != UniversalFunctionTypes.MustHaveValue && configuration.MustHaveSpecificValue.Lines.Count == 0)
                {
                    doc.Childs["BOY_41_FUNC_L01"].Lines.Add();
                }

                // Child tables L06 to L10 get one added line for every type, with no condition.
                doc.Childs["BOY_41_FUNC_L06"].Lines.Add();
                doc.Childs["BOY_41_FUNC_L07"].Lines.Add();
                doc.Childs["BOY_41_FUNC_L08"].Lines.Add();
                doc.Childs["BOY_41_FUNC_L09"].Lines.Add();
                doc.Childs["BOY_41_FUNC_L10"].Lines.Add();

                // Add writes the header and all child tables in one call; an error here reaches
                // the caller, and ImportAll turns it into a prompt.
                doc.Add();
            }
        }

        /// <summary>
        /// One document object is reused for all keys; keys with no existing record are skipped.
        /// </summary>
        public static void RemoveUdo(IEnumerable<string> docEntriesToRemove)
        {
            var doc = new B1UserObjectMasterData("BOY_41_FUNCTIONS");
            foreach (var docEntryToRemove in docEntriesToRemove)
            {
                if (doc.ExistRecord(docEntryToRemove))
                {
                    doc.GetByKey(docEntryToRemove);
                    doc.Remove();
                }
            }
        }

        /// <summary>
        /// Adds a batch record; the code is taken as given, with no new-code lookup and no category
        /// check.
        /// </summary>
        public static void AddUdoObject(UniversalFunctionBatch configuration)
        {
            var doc = new B1UserObjectMasterData("BOY_41_UFBATCH");
            doc["Code"].ValueAsString = configuration.Code;
            doc["Name"].ValueAsString = configuration.Name;
            doc["U_BOY_REMARK"].ValueAsString = configuration.Remarks;
            doc["U_BOY_UNI"].ValueAsString = configuration.UniversalFunction;
            // Boolean settings are stored as "Y" or "N".
            doc["U_BOY_ACTIVE"].ValueAsString = configuration.Active ? "Y" : "N";
            doc["U_BOY_SHOWIF"].ValueAsString = configuration.ShowInForm ? "Y" : "N";
            doc["U_BOY_SQL"].ValueAsString = configuration.Sql;
            doc["U_BOY_USERS"].ValueAsString = configuration.Users;
            // UserSettings is stored as its integer value in text, e.g. a value of 2 becomes "2".
            doc["U_BOY_USETTINGS"].ValueAsString = Convert.ToInt32(configuration.UserSettings).ToString();
            doc["U_BOY_LOGGING"].ValueAsString = configuration.LoggingEnabled ? "Y" : "N";
            doc.Add();
        }
    }
}
