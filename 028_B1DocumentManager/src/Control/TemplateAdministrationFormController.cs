/*
 * Reads, saves and deletes document template records in the template user table, each keyed by
 * Code and holding a name, file path, default flag and root type. GetTemplates builds a query for
 * one root type and turns each returned row into a TemplateConfiguration. UpdateTemplates first
 * validates the whole list and writes only if that passes, updating entries that have a Code and
 * adding the rest with a generated code. Database failures do not stop the loop; they are
 * collected as messages in the returned result, next to any validation errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.DataAccess;
using SBO.DI;
using B1DocumentManager.Model;
using System.IO;

namespace B1DocumentManager.Control
{
    public static class TemplateAdministrationFormController
    {
        /// <summary>
        /// Returns only templates whose stored root type equals rootType, or an empty list if none
        /// match.
        /// </summary>
        public static List<TemplateConfiguration> GetTemplates(RootType rootType)
        {
            var retVal = new List<TemplateConfiguration>();

            string sqlForTemplates = GetSqlForTemplates(rootType);
            var dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sqlForTemplates);

            try
            {
                foreach (var row in dataLayerReader.Rows)
                {
                    // The default flag counts as set only when the stored value is exactly "Y";
                    // any other value, including empty, reads as not default.
                    bool isDefaultTemplate = row.GetValueAsString("U_" + Tables.TemplateConfiguration.Fields.Default) == "Y";
                    string name = row.GetValueAsString("U_" + Tables.TemplateConfiguration.Fields.TemplateName);
                    string path = row.GetValueAsString("U_" + Tables.TemplateConfiguration.Fields.FilePath);
                    string code = row.GetValueAsString("Code");
                    var root = (RootType)row.GetValueAsInteger("U_" + Tables.TemplateConfiguration.Fields.RootType);

                    TemplateConfiguration templateConfiguration = new TemplateConfiguration(code, isDefaultTemplate, name, path, root);
                    retVal.Add(templateConfiguration);
                }
            }
            finally
            {
                // Closing in finally releases the reader even if reading a row or casting the root
                // type throws.
                dataLayerReader.Close();
            }

            return retVal;
        }

        private static string GetSqlForTemplates(RootType rootType)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("SELECT Code, ");
            sb.AppendFormat("U_{0}, ", Tables.TemplateConfiguration.Fields.Default);
            sb.AppendFormat("U_{0}, ", Tables.TemplateConfiguration.Fields.TemplateName);
            sb.AppendFormat("U_{0}, ", Tables.TemplateConfiguration.Fields.RootType);
            sb.AppendFormat("U_{0} ", Tables.TemplateConfiguration.Fields.FilePath);
            sb.AppendFormat("FROM [@{0}] ", Tables.TemplateConfiguration.Uid);
            sb.AppendFormat("WHERE U_{0} = {1} ", Tables.TemplateConfiguration.Fields.RootType, (int)rootType);

            return sb.ToString();
        }

        public static TemplateConfigurationValidationResult UpdateTemplates(IEnumerable<TemplateConfiguration> configurations)
        {
            // Materialises the sequence once so that validation and saving walk the same items; an
            // array passed in is used as is.
            var configs = configurations as TemplateConfiguration[] ?? configurations.ToArray();
            // Validation covers the full list, so a single bad entry blocks every write.
            TemplateConfigurationValidationResult validationResult = ValidateList(configs);

            if (validationResult.Success)
            {
                // One B1UserTable object is reused for all entries, and GetByKey loads an existing
                // row into it before the fields are overwritten.
                var templateConfiguration = new B1UserTable(Tables.TemplateConfiguration.Uid);

                foreach (var config in configs)
                {
                    // hasCode chooses between Update for an existing row and AddWithAutoCode for a
                    // new one further down.
                    bool hasCode = false;
                    if (!string.IsNullOrEmpty(config.Code))
                    {
                        hasCode = true;
                        // A code that is not found is reported and its row is skipped.
                        if (!templateConfiguration.GetByKey(config.Code))
                        {
                            validationResult.AddErrorMessage(GetLastError.ErrorNumberAndDescription);
                            continue;
                        }
                    }

                    // Fields are set the same way for updates and inserts, and RootType is stored
                    // as its integer value.
                    templateConfiguration["U_" + Tables.TemplateConfiguration.Fields.Default].ValueAsBool = config.IsDefaultTemplate;
                    templateConfiguration["U_" + Tables.TemplateConfiguration.Fields.TemplateName].ValueAsString = config.TemplateName;
                    templateConfiguration["U_" + Tables.TemplateConfiguration.Fields.FilePath].ValueAsString = config.FilePath;
                    templateConfiguration["U_" + Tables.TemplateConfiguration.Fields.RootType].ValueAsInteger = (int)config.Root;

                    if (hasCode)
                    {
                        if (!templateConfiguration.Update())
                        {
                            validationResult.AddErrorMessage(GetLastError.ErrorNumberAndDescription);
                        }
                    }
                    else
                    {
                        if (!templateConfiguration.AddWithAutoCode(true))
                        {
                            validationResult.AddErrorMessage(GetLastError.ErrorNumberAndDescription);
                        }
                    }
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Collects every problem rather than stopping at the first: a missing name, a missing
        /// path, a path with no file on disk, and more than one default across the whole list.
        /// </summary>
        private static TemplateConfigurationValidationResult ValidateList(IEnumerable<TemplateConfiguration> configurations)
        {
            var retVal = new TemplateConfigurationValidationResult();
            int defaultCount = 0;
            foreach (var config in configurations)
            {
                if (string.IsNullOrEmpty(config.TemplateName))
                {
                    retVal.AddErrorMessage(LRF.Translation.TemplateNameIsMissing);
                }

                if (string.IsNullOrEmpty(config.FilePath))
                {
                    retVal.AddErrorMessage(LRF.Translation.TemplateFilePathIsMissing);
                }
                else if (!File.Exists(config.FilePath))
                {
                    retVal.AddErrorMessage(string.Format(LRF.Translation.FileDoesNotExist, config.FilePath));
                }

                if (config.IsDefaultTemplate)
                {
                    defaultCount++;
                }
            }

            // Two or more defaults add one message in total; having no default is accepted.
            if (defaultCount > 1)
            {
                retVal.AddErrorMessage(LRF.Translation.YouCanOnlySelectOneDefaultTemplate);
            }

            return retVal;
        }

        /// <summary>
        /// Codes that are not found are skipped without a message, so only failed removals are
        /// reported.
        /// </summary>
        public static TemplateConfigurationValidationResult RemoveTemplates(IEnumerable<string> codesToDelete)
        {
            var retVal = new TemplateConfigurationValidationResult();

            var configuration = new B1UserTable(Tables.TemplateConfiguration.Uid);

            foreach (string code in codesToDelete)
            {
                if (configuration.GetByKey(code))
                {
                    if (!configuration.Remove())
                    {
                        retVal.AddErrorMessage(GetLastError.ErrorNumberAndDescription);
                    }
                }
            }

            return retVal;
        }

        public static string GetTemplateFromCode(string selectedCode)
        {
            var dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // Single quotes are doubled so the code can sit inside the quoted SQL literal; a null
            // code becomes an empty string.
            string escapedCode = (selectedCode ?? string.Empty).Replace("'", "''");

            return dataLayerInstance.GetValueAsString(string.Format("SELECT U_{0} FROM [@{1}] WHERE Code = '{2}'", Tables.TemplateConfiguration.Fields.FilePath, Tables.TemplateConfiguration.Uid, escapedCode));
        }
    }
}
