/*
 * Collects database facts once, in its constructor: company and database names, localization, the
 * names of add-ons registered in both the common SARI table and the company's OARI table, and the
 * result of a connection test with the stored database credentials. GetAsXElement then writes
 * these out as a database XML element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.Feedback.Model;
using SBO.Logging;

namespace SBO.Feedback.Control
{
    public class DatabaseController
    {
        private readonly Database _database;

        public DatabaseController()
        {
            var companyName = Addon.CurrentCompanyName;
            var databaseName = Addon.CurrentDatabaseName;
            var localization = Addon.CurrentDatabaseLocalization;
            var addons = new List<string>();

            try
            {
                // The same join is written in HANA or SQL Server syntax depending on the
                // connection type. Query parsing is turned off so the text runs exactly as
                // written.
                var recordset = B1Recordset.DoQuery(Addon.IsHanaConnection
                        ? "SELECT T0.\"AName\" FROM \"SBOCOMMON\".\"SARI\" T0 JOIN \"OARI\" T1 ON T0.\"AddOnId\" = T1.\"AddOnID\""
                        : "SELECT T0.AName FROM [SBO-COMMON].[dbo].[SARI] T0 JOIN OARI T1 ON T0.AddOnId = T1.AddonId", QueryParsingOptions.DontTryToParseQuery);

                while (!recordset.EoF)
                {
                    addons.Add(recordset.GetValueAsString("AName"));
                    recordset.MoveNext();
                }
            }
            catch (Exception ex)
            {
                // Names read before a failure stay in the list, so the report can carry a partial
                // add-on list.
                Log.WriteDefaultLogEntry(string.Format("Error getting db info {0}", ex));
            }


            //Connection Result
            var databaseInformation = DatabaseInformationController.GetDatabaseInformation();
            // Without a user name, no connection is attempted, and the result is recorded as
            // failed with the reason "No user-name".
            var connectionResult = string.IsNullOrWhiteSpace(databaseInformation.DatabaseUsername)
                ? new DatabaseInformationConnectionResult(false, "No user-name")
                : DatabaseInformationController.CanConnect(databaseInformation);
            
            _database = new Database(databaseName, companyName, localization, connectionResult, addons);
        }

        public XElement GetAsXElement()
        {
            var databaseElement = new XElement("database");
            databaseElement.Add(new XElement("databaseName", _database.DatabaseName));
            databaseElement.Add(new XElement("companyName", _database.CompanyName));
            databaseElement.Add(new XElement("localization", _database.Localization));
            databaseElement.Add(new XElement("dbInfoSet", _database.DbInfoSet ? "Y" : "N"));
            // Names are joined with semicolons: add-ons A and B give "A;B" and an addonCount of 2,
            // while an empty list gives an empty element and 0.
            databaseElement.Add(new XElement("addons", string.Join(";", _database.Addons.ToArray())));
            databaseElement.Add(new XElement("addonCount", _database.Addons.Count));
              
            return databaseElement;
        }
    }
}
