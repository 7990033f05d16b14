/*
 * Converts T-SQL to HANA SQL on demand, with no caching. When casing correction is requested, it
 * passes the connection details from DatabaseInformationController to the library's
 * casing-correcting conversion; otherwise it runs the plain conversion.
 */
namespace SBO.QuariFen.Control {
    using Elderix.TSQLToHANA;
    using Model;

    public class TsqlToHanaConverter {
        public static string ConvertTsqlToHana(string tsql,
            bool fixCasing)
        {
            if (fixCasing)
            {
                // Server, database name and credentials come from the current database information
                // on every call, and are passed so the converter can check names against that
                // database.
                DatabaseInformation dbInfo = DatabaseInformationController.GetDatabaseInformation();
                return Converter.ConverToHanaWithCasingCorrection(tsql,
                                                                  inputIsQuery: true,
                                                                  server: dbInfo.Server,
                                                                  databaseName: dbInfo.Database,
                                                                  dbUsername: dbInfo.DatabaseUsername,
                                                                  dbPassword: dbInfo.DatabasePassword);
            }

            // Without casing correction the names are left as written.
            return Converter.ConvertToHANA(tsql,
                                           fixCasing: false);
        }
    }
}
