/*
 * Groups a code, a product identifier, a numeric user and a System.Version; only ProductIdentifier
 * is fixed after construction, while the other three keep public setters.
 */
#region

#endregion

namespace SBO.QuariFen.Model
{
    public class EulaVersion
    {
        public EulaVersion(string code, string productIdentifier, int user, System.Version version)
        {
            Code = code;
            ProductIdentifier = productIdentifier;
            User = user;
            Version = version;
        }

        public string Code { get; set; }
        public string ProductIdentifier { get; private set; }
        public int User { get; set; }
        public System.Version Version { get; set; }
    }
}
