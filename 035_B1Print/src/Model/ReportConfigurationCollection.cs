/*
 * Stores report configurations keyed by an integer and offers lookups by form type and document
 * entry. Form type matches upper-case both sides with ToUpperInvariant, and each lookup scans
 * entries in the dictionary's enumeration order.
 */
using System.Collections.Generic;
using System.Linq;

namespace B1Print.Model
{
    public class ReportConfigurationCollection : Dictionary<int,ReportConfiguration>
    {
        /// <summary>
        /// Returns each distinct form type once, in first-seen order; e.g. 139, 139, 140 gives
        /// [139, 140]. The lazy Where consults the list as it grows, which drops repeats, and
        /// unlike the lookups below this comparison is case-sensitive.
        /// </summary>
        public string[] GetFormTypesUsedInCollection()
        {
            var formTypes = this.Select(configuration => configuration.Value.Type.FormType);
            var formTypesInUse = new List<string>();

            foreach(var formType in formTypes.Where(formType => !formTypesInUse.Contains(formType)))
            {
                formTypesInUse.Add(formType);
            }

            return formTypesInUse.ToArray();
        }

        public ReportConfigurationCollection GetConfigurationsFromFormType(string formType)
        {
            var result = new ReportConfigurationCollection();

            foreach (var reportConfiguration in this.Where(reportConfiguration => reportConfiguration.Value.Type.FormType.ToUpperInvariant() == formType.ToUpperInvariant()))
            {
                result.Add(reportConfiguration.Key, reportConfiguration.Value);
            }

            return result;
        }

        /// <summary>
        /// First entry of that form type flagged Default, else null; with an empty collection even
        /// a null formType returns null.
        /// </summary>
        public ReportConfiguration GetDefault(string formType)
        {
            foreach(var reportConfiguration in this)
            {
                if (reportConfiguration.Value.Type.FormType.ToUpperInvariant() == formType.ToUpperInvariant() && reportConfiguration.Value.Default)
                {
                    return reportConfiguration.Value;
                }
            }

            return null;
        }

        public ReportConfiguration GetFirst(string formType)
        {
            foreach (var reportConfiguration in this)
            {
                if (reportConfiguration.Value.Type.FormType.ToUpperInvariant() == formType.ToUpperInvariant())
                {
                    return reportConfiguration.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches the configuration's own DocEntry, not the dictionary key.
        /// </summary>
        public ReportConfiguration GetByDocEntry(int docEntry)
        {
            foreach(var reportConfiguration in this)
            {
                if (reportConfiguration.Value.DocEntry == docEntry)
                {
                    return reportConfiguration.Value;
                }
            }

            return null;
        }
    }
}
