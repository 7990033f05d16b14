namespace SBO.DI.External.Model
{
    /// <summary>
    /// A saved login for UserControlLogin: everything but the password.
    /// </summary>
    public class LoginFavorite
    {
        public string Name { get; set; }

        public string Server { get; set; }

        public string CompanyDb { get; set; }

        public string UserName { get; set; }

        public string LicenseServer { get; set; }

        public string ServerType { get; set; }
    }
}
