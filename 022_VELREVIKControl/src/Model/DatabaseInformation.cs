namespace VELREVIK.Model
{
    /// <summary>
    /// SQL Server credentials for the VELREVIK database, as built by 012 and 042 from the add-on's
    /// stored credentials: (user, password, server, trusted connection, timeout in seconds).
    /// Same shape as Config.Model.PluginDatabaseInformation (012_Config/src/Model/Entities.cs).
    /// </summary>
    public class DatabaseInformation
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string ServerUrl { get; set; }
        public bool TrustedConnection { get; set; }
        public int Timeout { get; set; }

        public DatabaseInformation(string username, string password, string serverUrl, bool trustedConnection,
            int timeout = 30)
        {
            Username = username;
            Password = password;
            ServerUrl = serverUrl;
            TrustedConnection = trustedConnection;
            Timeout = timeout;
        }
    }
}
