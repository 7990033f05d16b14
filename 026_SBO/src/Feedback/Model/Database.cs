/*
 * Holds one database's name, company name, localization and add-on names, plus DbInfoSet, which is
 * copied from the connection result's CanConnect. Only the constructor sets these, and it keeps
 * the given add-on list object itself, so later changes to that list show here too.
 */
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.QuariFen.Model;

namespace SBO.Feedback.Model
{
    internal class Database
    {
        internal string DatabaseName { get; private set; }
        internal string CompanyName { get; private set; }
        internal string Localization { get; private set; }
        internal List<string> Addons { get; private set; }
        internal bool DbInfoSet { get; private set; }

        public Database(
            string databaseName,
            string companyName,
            string localization,
            DatabaseInformationConnectionResult canConnect,
            List<string> add
        )
        {
            this.DatabaseName = databaseName;
            this.CompanyName = companyName;
            this.Localization = localization;

            this.Addons = add;
            this.DbInfoSet = canConnect.CanConnect;
        }
    }
}
