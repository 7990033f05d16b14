/*
 * Reads templates and their lines from the header and line user tables into a single static cache
 * and answers every lookup from that cached list. GetConfigurations loads the cache on first use,
 * RefreshCache reloads it unconditionally, and DeleteTemplate and SaveTemplate write to the tables
 * and then call RefreshCache so later lookups see the change. Lookups match templates to a form by
 * comparing the stored form type with the form's TypeEx, or pick one template by its code.
 */
namespace TemplateSystem.Control
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using SBO.DataAccess;
    using SBO.UI;
    using SBO.DI;
    using TemplateSystem.Model;
    using TemplateSystem.LRF;

    /// <summary>
    /// Controller for interacting with the design tables of the Template system
    /// </summary>
    public static class TemplateController
    {
        /// <summary>
        /// Null until GetConfigurations or RefreshCache first runs; every lookup shares this one
        /// list.
        /// </summary>
        private static List<Header> _cachedConfigurations;

        /// <summary>
        /// Reads all templates with their lines from the database.
        /// </summary>
        /// <returns>The template headers</returns>
        private static List<Header> GetFromDatabase()
        {
            var sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append("T0.Code, ");
            sql.AppendFormat("T0.[U_{0}], ", Tables.TemplateHeader.Fields.Name);
            sql.AppendFormat("T0.[U_{0}], ", Tables.TemplateHeader.Fields.Comments);
            // Aliased because the header's form type field and the line's item type field have the
            // same name, so the two columns would otherwise not be told apart when read.
            sql.AppendFormat("T0.[U_{0}] AS HeaderType, ", Tables.TemplateHeader.Fields.FormType);
            sql.AppendFormat("T1.[U_{0}], ", Tables.TemplateLines.Fields.ItemUid);
            sql.AppendFormat("T1.[U_{0}], ", Tables.TemplateLines.Fields.ItemValueEx);
            sql.AppendFormat("T1.[U_{0}], ", Tables.TemplateLines.Fields.Panelevel);
            sql.AppendFormat("T1.[U_{0}], ", Tables.TemplateLines.Fields.ItemType);
            sql.AppendFormat("T1.[U_{0}] ", Tables.TemplateLines.Fields.ItemDescription);
            // An inner join, so a template with no lines produces no rows and is not returned.
            sql.AppendFormat("FROM [@{0}] T0 JOIN [@{1}] T1 ON T0.Code = T1.U_{2} ", Tables.TemplateHeader.Uid, Tables.TemplateLines.Uid, Tables.TemplateLines.Fields.ForignKey);
            // Sorting by code keeps all rows of one template together, which is what lets the loop
            // below start a new header whenever the code changes.
            sql.Append("ORDER BY T0.Code ");

            var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql.ToString());
            var headers = new Dictionary<string, Header>();
            var lastCode = string.Empty;
            try
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    Header header;
                    var code = row.GetValueAsString("Code");
                    // For rows with codes A, A, B this creates header A, adds two lines to it,
                    // then creates header B with one line.
                    if (lastCode != code)
                    {
                        header = new Header(code, row.GetValueAsString("U_" + Tables.TemplateHeader.Fields.Name), row.GetValueAsString("HeaderType"), new List<Line>());
                        lastCode = code;
                        headers.Add(code, header);
                    }
                    else
                    {
                        header = headers[code];
                    }

                    header.Lines.Add(new Line(
                        row.GetValueAsString("U_" + Tables.TemplateLines.Fields.ItemUid),
                        row.GetValueAsString("U_" + Tables.TemplateLines.Fields.ItemDescription),
                        row.GetValueAsString("U_" + Tables.TemplateLines.Fields.ItemValueEx),
                        row.GetValueAsString("U_" + Tables.TemplateLines.Fields.ItemType),
                        row.GetValueAsInteger("U_" + Tables.TemplateLines.Fields.Panelevel)));
                }
            }
            finally
            {
                // The reader is closed even if reading a row throws.
                reader.Close();
            }
            return headers.Values.ToList();
        }

        /// <summary>
        /// Gets a value indicating whether templates are cached.
        /// </summary>
        /// <value><c>true</c> if this instance is cached; otherwise, <c>false</c>.</value>
        public static bool IsCached
        {
            // Once loaded it stays true, since every refresh assigns a new list.
            get { return _cachedConfigurations != null; }
        }

        /// <summary>
        /// Gets the template headers.
        /// </summary>
        /// <returns></returns>
        public static List<Header> GetConfigurations()
        {
            // Loaded lazily on the first call; later calls return the same list until RefreshCache
            // replaces it.
            if (_cachedConfigurations == null)
            {
                _cachedConfigurations = GetFromDatabase();
            }
            return _cachedConfigurations;
        }

        /// <summary>
        /// Gets a template by a given code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns></returns>
        public static IEnumerable<Line> GetTemplateLines(string code)
        {
            // Codes are compared case-insensitively; the result is null when no template matches.
            return GetConfigurations()
                .Where(configuration => configuration.Code.ToUpperInvariant() == code.ToUpperInvariant())
                .Select(configuration => configuration.Lines).FirstOrDefault();
        }

        /// <summary>
        /// Refreshes the cache.
        /// </summary>
        public static void RefreshCache()
        {
            _cachedConfigurations = GetFromDatabase();
        }

        /// <summary>
        /// Deletes a template with a given code.
        /// </summary>
        /// <param name="code">The code.</param>
        public static void DeleteTemplate(string code)
        {
            var sql = new StringBuilder();

            // Both statements run as one command and share one parameter: the header row is
            // removed by its code and its lines by their foreign key.
            sql.AppendFormat("DELETE FROM [@{0}] WHERE Code = @codeToDelete; ", Tables.TemplateHeader.Uid);
            sql.AppendFormat("DELETE FROM [@{0}] WHERE U_{1} = @codeToDelete; ", Tables.TemplateLines.Uid, Tables.TemplateLines.Fields.ForignKey);

            var cmd = new DataLayerCommand(sql.ToString());
            cmd.AddParameter("@codeToDelete", code);

            DataLayer.ExecuteCommand(cmd);

            // Reloads the cache so the deleted template no longer appears in lookups.
            RefreshCache();
        }

        /// <summary>
        /// Determines whether any templates exist for a given form.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <returns>
        ///   <c>true</c> if [any templates exists] [the specified form]; otherwise, <c>false</c>.
        /// </returns>
        public static bool ExistAnyTemplates(B1Form eventForm)
        {
            return GetConfigurations()
                .Any(configuration => configuration.FormType == eventForm.TypeEx);
        }

        /// <summary>
        /// Gets templates for a specified form as a dictionary.
        /// </summary>
        /// <param name="eventForm"></param>
        /// <returns>Templates for a specified form</returns>
        public static Dictionary<string, string> GetTemplatesAsValidValues(B1Form eventForm)
        {
            // Codes in the cache are unique because it is built from a dictionary keyed by code,
            // so ToDictionary will not meet a duplicate key.
            return GetConfigurations()
                .Where(c => c.FormType == eventForm.TypeEx)
                .ToDictionary(configuration => configuration.Code, configuration => configuration.Name);
        }

        /// <summary>
        /// Saves a template with its lines.
        /// </summary>
        public static void SaveTemplate(string name, string formType, string comments, IEnumerable<Line> lines)
        {
            var template = new B1UserTable(Tables.TemplateHeader.Uid);
            template["U_" + Tables.TemplateHeader.Fields.Name].ValueAsString = name;
            template["U_" + Tables.TemplateHeader.Fields.FormType].ValueAsString = formType;
            template["U_" + Tables.TemplateHeader.Fields.Comments].ValueAsString = comments;
            string code;
            // The generated header code comes back through the out parameter and is written as the
            // foreign key of every line.
            if (template.AddWithAutoCode(true, out code))
            {
                // One table object is reused for all lines; each iteration sets all six fields
                // before adding a row, so no value carries over from the previous line.
                var templateLines = new B1UserTable(Tables.TemplateLines.Uid);
                foreach (var line in lines)
                {
                    templateLines["U_" + Tables.TemplateLines.Fields.ItemUid].ValueAsString = line.ItemUid;
                    templateLines["U_" + Tables.TemplateLines.Fields.ItemDescription].ValueAsString = line.ItemDescription;
                    templateLines["U_" + Tables.TemplateLines.Fields.ItemValueEx].ValueAsString = line.ItemValue;
                    templateLines["U_" + Tables.TemplateLines.Fields.Panelevel].ValueAsInteger = line.Panelevel;
                    templateLines["U_" + Tables.TemplateLines.Fields.ForignKey].ValueAsString = code;
                    templateLines["U_" + Tables.TemplateLines.Fields.ItemType].ValueAsString = line.Type;
                    templateLines.AddWithAutoCode(true);
                }
            }
            else
            {
                // When the header cannot be added, no lines are written.
                Notification.StatusbarError(Translation.ErrorCreatingTemplate);
            }
            // Runs in both branches, so the cache is reloaded even when saving fails.
            RefreshCache();
        }
    }
}
