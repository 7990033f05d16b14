/*
 * Maps one SMTP server setting to the @BOY_85_SMTP_CONF user table through the B1Table and B1Field
 * attributes, and gives it value equality. Columns repeats the column names as constants for code
 * that works with the table by name. Equals, the == and != operators and GetHashCode all work on
 * the same set of fields, so equal instances hash alike and can serve as dictionary keys or be
 * compared after reloading.
 */
using System;
using SBO;

namespace B1Print.Model
{
    [B1Table("@BOY_85_SMTP_CONF")]
    public class SmtpConfiguration : IEquatable<SmtpConfiguration>, IB1Object
    {
        public SmtpConfiguration(string code, string name, string fromEmail, bool useAuthentication, bool ssl,
                                 string server, string domain, int port, string username, string password)
        {
            FromEmail = fromEmail;
            Code = code;
            Name = name;
            UseAuthentication = useAuthentication;
            UseSsl = ssl;
            Server = server;
            Domain = domain;
            Port = port;
            Username = username;
            Password = password;
        }

        public SmtpConfiguration()
        {
        }

        /// <summary>
        /// The user table as the form's DB datasource names it.
        /// </summary>
        public const string DatasourceTableName = "@BOY_85_SMTP_CONF";

        /// <summary>
        /// The columns of the table, as the B1Field attributes below name them.
        /// </summary>
        public struct Columns
        {
            public const string Code = "Code";
            public const string Name = "Name";
            public const string FromMail = "U_BOY_FROM";
            public const string UseAuthentication = "U_BOY_UA";
            public const string UseTls = "U_BOY_SSL";
            public const string Server = "U_BOY_MAIL_SERVER";
            public const string Domain = "U_BOY_MAIL_DOMAIN";
            public const string Port = "U_BOY_PORT";
            public const string Username = "U_BOY_MAIL_USER";
            public const string Password = "U_BOY_MAIL_PASS";
        }

        /// <summary>
        /// Only Code has an internal setter, so code in the same assembly can assign it after
        /// construction.
        /// </summary>
        [B1Field("Code")]
        public string Code { get; internal set; }

        [B1Field("U_BOY_FROM")]
        public string FromEmail { get; private set; }

        [B1Field("U_BOY_UA")]
        public bool UseAuthentication { get; private set; }

        [B1Field("U_BOY_SSL")]
        public bool UseSsl { get; private set; }

        [B1Field("U_BOY_MAIL_SERVER")]
        public string Server { get; private set; }

        [B1Field("U_BOY_MAIL_DOMAIN")]
        public string Domain { get; private set; }

        [B1Field("U_BOY_PORT")]
        public int Port { get; private set; }

        [B1Field("U_BOY_MAIL_USER")]
        public string Username { get; private set; }

        [B1Field("U_BOY_MAIL_PASS")]
        public string Password { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        /// <summary>
        /// Compares Code, Domain, FromEmail, Password, Server, UseAuthentication, Username and Name
        /// with ordinal string equality. Port and UseSsl take no part, so two settings differing
        /// only in those count as equal.
        /// </summary>
        public bool Equals(SmtpConfiguration other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Equals(other.Code, Code) && Equals(other.Domain, Domain)
                   && Equals(other.FromEmail, FromEmail) &&
                   Equals(other.Password, Password) && Equals(other.Server, Server)
                   && other.UseAuthentication.Equals(UseAuthentication) && Equals(other.Username, Username)
                   && Equals(other.Name, Name);
        }

        /// <summary>
        /// Both operators go through object.Equals(x, y), which returns true for two nulls, false
        /// when just one is null, and otherwise calls Equals(object) below.
        /// </summary>
        public static bool operator !=(SmtpConfiguration x, SmtpConfiguration y)
        {
            return !Equals(x, y);
        }

        public static bool operator ==(SmtpConfiguration x, SmtpConfiguration y)
        {
            return Equals(x, y);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact runtime type, so an instance of a derived type never equals a
            // plain SmtpConfiguration.
            return obj.GetType() == typeof (SmtpConfiguration) && Equals((SmtpConfiguration) obj);
        }

        /// <summary>
        /// Combines the same fields as Equals, multiplying by 397 before each XOR; null strings
        /// contribute 0, and unchecked lets the product wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Code != null ? Code.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Domain != null ? Domain.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (FromEmail != null ? FromEmail.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Password != null ? Password.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Server != null ? Server.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ UseAuthentication.GetHashCode();
                hashCode = (hashCode*397) ^ (Username != null ? Username.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Name != null ? Name.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
