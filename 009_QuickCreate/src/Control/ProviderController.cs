/*
 * Reads and maintains provider rows in the BOY_23_QCP user table, each keyed by Code and flagged
 * as active, default or enabled for company-status search with 'Y' values. The query methods build
 * SQL with SqlBuilder and read rows through the best available data layer, returning either
 * Code-to-Name dictionaries or bare codes. UpdateProviders writes the active and default flags
 * back row by row through B1UserTable. CreateDefaultData removes a row with code 1 and adds any of
 * codes 2 to 5 that are missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using QuickCreate.Model;

namespace QuickCreate.Control
{
    public class ProviderController
    {
        /// <summary>
        /// Maps Code to Name for each active provider; the two search columns are selected but not
        /// read.
        /// </summary>
        public static Dictionary<string, string> GetActiveProviders()
        {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT T0.Code, T0.Name, T0.U_{0},", "BOY_SEARCHBUSINESS");
            sql.AppendFormat("T0.U_{0}", "BOY_SEARCHPRIVATE");
            sql.AppendFormat("FROM [@{0}] T0", "BOY_23_QCP");
            sql.AppendFormat("WHERE T0.U_{0} = 'Y'", "BOY_ISACTIVE");

            var command = new DataLayerCommand(sql.ToString());
            var providers = new Dictionary<string, string>();
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command))
            {
                foreach (var row in reader.Rows)
                {
                    providers.Add(row.GetValueAsString("Code"), row.GetValueAsString("Name"));
                }
            }

            return providers;
        }

        /// <summary>
        /// Reads a single Code from the record GetRecord returns for providers flagged as default;
        /// nothing here limits that flag to one row.
        /// </summary>
        public static string GetDefaultProvider()
        {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT Code");
            sql.AppendFormat("FROM [@{0}]", "BOY_23_QCP");
            sql.AppendFormat("WHERE U_{0} = 'Y'", "BOY_ISDEFAULT");

            var command = new DataLayerCommand(sql.ToString());
            string code;
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command))
            {
                code = reader.GetValueAsString("Code");
            }

            return code;
        }

        /// <summary>
        /// Each provider is looked up by Code; a failed update or a missing row shows a message
        /// box, and the loop goes on to the next provider, so earlier updates stay in place.
        /// Marking several providers as default is not prevented here.
        /// </summary>
        public static void UpdateProviders(List<ProviderConfiguration> providers)
        {
            var table = new B1UserTable("BOY_23_QCP");

            foreach (var provider in providers)
            {
                if (table.GetByKey(provider.Code))
                {
                    table["U_BOY_ISACTIVE"].ValueAsBool = provider.IsActive;
                    table["U_BOY_ISDEFAULT"].ValueAsBool = provider.IsDefault;
                    if (!table.Update())
                    {
                        Notification.MessageBox(LRF.Translation.CouldNotUpdateConfiguration + "(" + GetLastError.ErrorNumberAndDescription + ")");
                    }
                }
                else
                {
                    Notification.MessageBox(LRF.Translation.CouldNotFindRecordPlleaseRestartTheAddOn);
                }
            }
        }

        /// <summary>
        /// Only Code is filled in on each returned configuration; an empty list means no provider
        /// is both active and enabled for company-status search.
        /// </summary>
        public static List<ProviderConfiguration> GetActiveProvidersWithCompanyStatusSearchEnabled()
        {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT Code");
            sql.AppendFormat("FROM [@{0}]", "BOY_23_QCP");
            sql.AppendFormat("WHERE U_{0} = 'Y'", "BOY_ISACTIVE");
            sql.AppendFormat("AND U_{0} = 'Y'", "BOY_COMPSTATSEARCH");

            var command = new DataLayerCommand(sql.ToString());
            var providers = new List<ProviderConfiguration>();
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command))
            {
                foreach (var row in reader.Rows)
                {
                    providers.Add(
                        new ProviderConfiguration
                            {
                                Code = row.GetValueAsString("Code")
                            });
                }
            }
            return providers;
        }
        /// <summary>
        /// The code is passed as a parameter, and the result is true only when the column holds
        /// exactly 'Y'.
        /// </summary>
        public static bool CompanyStatusSearchIsEnabled(string providerCode)
        {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT U_{0} AS statSearch", "BOY_COMPSTATSEARCH");
            sql.AppendFormat("FROM [@{0}]", "BOY_23_QCP");
            sql.AppendFormat("WHERE Code = @provider");

            var command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@provider", providerCode);

            var status = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command);
            return status.GetValueAsString("statSearch") == "Y";
        }

        /// <summary>
        /// Creates the data if it does not exist
        /// </summary>
        public static void CreateDefaultData()
        {
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

            //DELETE INVALID ROW THAT MEMBERS MIGHT HAVE
            dataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE Code = '1'", "BOY_23_QCP"));
      
            //Checks for providers which does not exits and adds them to the database.
            string sqlS = string.Format("SELECT Code FROM [@{0}]", "BOY_23_QCP");

            // Except keeps each required code that is absent from the table. For example, with 2
            // and 3 stored, codes 4 and 5 are added, named from the CompanyHouses and Graydon
            // translations.
            var lstProviderCodesToValidate = new List<string> { "3", "2", "4", "5" };

            var lstProviderCodesFromDb = dataLayer.GetListOfStrings(sqlS);

            var missingProviderCodes = lstProviderCodesToValidate.Except(lstProviderCodesFromDb).ToList();

            if (missingProviderCodes.Count() != 0)
            {
                foreach (var validCode in missingProviderCodes)
                {
                    switch (validCode)
                    {
                        case "2":
                            // Each name is the translated text passed through ShortenString(30).
                            AddNewProvider(validCode, LRF.Translation.Brønnøysundregistrene.ShortenString(30));
                            break;
                        case "3":
                            AddNewProvider(validCode, LRF.Translation.NNMarkedsdata.ShortenString(30));
                            break;
                        case "4":
                            AddNewProvider(validCode, LRF.Translation.CompanyHouses.ShortenString(30));
                            break;
                        case "5":
                            AddNewProvider(validCode, LRF.Translation.Graydon.ShortenString(30));
                            break;
                    }
                }
            }
            
        }

        /// <summary>
        /// New rows start inactive and not default, so no active-provider query returns them until
        /// UpdateProviders changes their flags.
        /// </summary>
        private static void AddNewProvider(string code, string name)
        {
            var table = new B1UserTable("BOY_23_QCP"){Code=code,Name = name};

            table["U_BOY_ISACTIVE"].ValueAsBool = false;
            table["U_BOY_ISDEFAULT"].ValueAsBool = false;
            table.Add();
            GC.Collect();
        }

        /// <summary>
        /// Same result as GetActiveProviders, except that a row with code 1 is left out even when
        /// it is active.
        /// </summary>
        public static Dictionary<string, string> GetActiveProvidersForDataCleanAndBpMatch()
        {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT T0.Code, T0.Name, T0.U_{0},", "BOY_SEARCHBUSINESS");
            sql.AppendFormat("T0.U_{0}", "BOY_SEARCHPRIVATE");
            sql.AppendFormat("FROM [@{0}] T0", "BOY_23_QCP");
            sql.AppendFormat("WHERE T0.U_{0} = 'Y'", "BOY_ISACTIVE");
            sql.AppendFormat("AND T0.Code != '1'", "BOY_ISACTIVE");

            var command = new DataLayerCommand(sql.ToString());
            var providers = new Dictionary<string, string>();
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command))
            {
                foreach (var row in reader.Rows)
                {
                    providers.Add(row.GetValueAsString("Code"), row.GetValueAsString("Name"));
                }
            }

            return providers;
        }
    }
}
