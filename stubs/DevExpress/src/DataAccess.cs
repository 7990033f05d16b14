// Plain stand-in for DevExpress.DataAccess.ConnectionParameters (DevExpress data access): the
// connection parameters a dashboard's SQL data source is given, kept as plain state.
namespace DevExpress.DataAccess.ConnectionParameters
{
    public abstract class DataConnectionParametersBase
    {
    }

    public enum MsSqlAuthorizationType
    {
        Windows = 0,
        SqlServer = 1
    }

    public class MsSqlConnectionParameters : DataConnectionParametersBase
    {
        public MsSqlConnectionParameters()
        {
        }

        public MsSqlConnectionParameters(string serverName, string databaseName, string userName, string password, MsSqlAuthorizationType authorizationType)
        {
            ServerName = serverName;
            DatabaseName = databaseName;
            UserName = userName;
            Password = password;
            AuthorizationType = authorizationType;
        }

        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public MsSqlAuthorizationType AuthorizationType { get; set; }
    }
}
