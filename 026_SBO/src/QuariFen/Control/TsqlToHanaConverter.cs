namespace SBO.QuariFen.Control {
    using Elderix.TSQLToHANA;
    using Model;

    public class TsqlToHanaConverter {
        public static string ConvertTsqlToHana(string tsql,
            bool fixCasing)
        {
            // Casing correction queries the live database, so it needs current connection details
            // and credentials.
            if (fixCasing)
            {
                DatabaseInformation dbInfo = DatabaseInformationController.GetDatabaseInformation();
                return Converter.ConverToHanaWithCasingCorrection(tsql,
                                                                  inputIsQuery: true,
                                                                  server: dbInfo.Server,
                                                                  databaseName: dbInfo.Database,
                                                                  dbUsername: dbInfo.DatabaseUsername,
                                                                  dbPassword: dbInfo.DatabasePassword);
            }

            // Without casing correction it still calls ConvertToHANA with fixCasing true, so the
            // flag only picks which converter runs.
            return Converter.ConvertToHANA(tsql,
                                           fixCasing: true);
        }
    }
}
