/*
 * Supplies the connection details for the current company database and tests whether they work.
 * Server, database name and server type always come from the live DI connection. User name, the
 * integrated-security flag and an encrypted password come from the single 'Setup' row of the
 * BOY_SBO_DBINFO user table, and that row is added when it is missing. The result is cached in a
 * static field: GetDatabaseInformation fills it lazily, Refresh reloads it, ClearCache empties it,
 * and SetDatabaseInformation writes the row and then reloads. Passwords are stored as Base64
 * Rijndael ciphertext, with the key derived from GetSeed by the nested Encryption class.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using SAPbobsCOM;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.Logging;
using SBO.UI;
using BoDataServerTypes = SAPbobsCOM.BoDataServerTypes;
using CryptoStream = System.Security.Cryptography.CryptoStream;

namespace SBO.QuariFen.Control
{
    public static class DatabaseInformationController
    {
        /// <summary>
        /// Null until the first load. ClearCache sets it back to null, so the next
        /// GetDatabaseInformation reads the table again.
        /// </summary>
        private static DatabaseInformation _cacheddatabaseInformation;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DatabaseInformation GetDatabaseInformation()
        {
            // The first call loads from the database and later calls return the same object until
            // Refresh or ClearCache replaces it.
            return _cacheddatabaseInformation ?? (_cacheddatabaseInformation = GetFromDatabase());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSeed()
        {
            // One fixed passphrase is used both to encrypt and to decrypt. If it changes, stored
            // U_BOY_DB_PASS values no longer decrypt to their original passwords.
            return "SEED_PLACEHOLDER";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DatabaseInformation GetFromDatabase()
        {
            B1UserTable ut;

            // If the user table cannot be opened, the method returns connection-only details
            // instead of failing. Those details have an empty user name and password and
            // integrated security off.
            try
            {
                ut = new B1UserTable("BOY_SBO_DBINFO");
            }
            catch (Exception)
            {
                string server = DI.Connection.SboCompany.Server;
                string companyDb = DI.Connection.SboCompany.CompanyDB;
                BoDataServerTypes dbServerType = DI.Connection.SboCompany.DbServerType;

                return new DatabaseInformation(string.Empty, string.Empty, false, server, companyDb, dbServerType);
            }
            // A missing 'Setup' row is added once and then looked up again. CreateDefaultConfig
            // throws if the add fails, and a second miss stops loading with an exception.
            if (!(ut.GetByKey("Setup")))
            {
                CreateDefaultConfig(ut);
                if (!(ut.GetByKey("Setup")))
                {
                    throw new Exception("Unable to find configuration. Please restart add-on");
                }
            }
            string DatabasePassword = ut["U_BOY_DB_PASS"].ValueAsString;
            string databasePasswordClear = string.Empty;
            // When the row holds no saved password, decryption is skipped and the clear password
            // stays empty.
            if (DatabasePassword != string.Empty)
            {
                databasePasswordClear = DatabasePasswordDecrypt(DatabasePassword);
            }
            // The connection target always comes from the DI company and never from the table, so
            // only the credentials can be configured.
            string databaseServer = DI.Connection.SboCompany.Server;
            string databseName = DI.Connection.SboCompany.CompanyDB;
            BoDataServerTypes dataServerType = DI.Connection.SboCompany.DbServerType;

            string databaseUsername = ut["U_BOY_DB_USER"].ValueAsString;
            bool databaseUseIntegratedSecurity = ut["U_BOY_UIS"].ValueAsBool;
            return new DatabaseInformation(databaseUsername, databasePasswordClear, databaseUseIntegratedSecurity, databaseServer, databseName, dataServerType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Refresh()
        {
            _cacheddatabaseInformation = GetFromDatabase();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DatabaseInformationConnectionResult CanConnect(DatabaseInformation databaseInformation)
        {
            // Every server type except dst_HANADB is tested through SqlClient; only HANA goes
            // through ODBC.
            if (databaseInformation.DataServerType != BoDataServerTypes.dst_HANADB)
            {
                return CanConnectMsSql(databaseInformation);
            }

            return CanConnectHana(databaseInformation);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DatabaseInformationConnectionResult CanConnectHana(DatabaseInformation databaseInformation)
        {
            DatabaseInformationConnectionResult result;
            // The using block disposes the connection on both success and failure. An error from
            // Open or ExecuteNonQuery is logged and returned as a false result carrying the
            // exception message, not thrown.
            using (var conn = new System.Data.Odbc.OdbcConnection(databaseInformation.GetConnectionString()))
            {
                // A trivial select only proves that login and query execution work; its result is
                // discarded.
                System.Data.Odbc.OdbcCommand cmdCreateTable = new System.Data.Odbc.OdbcCommand("SELECT 'TEST' FROM DUMMY", conn);
                try
                {
                    cmdCreateTable.Connection.Open();
                    cmdCreateTable.ExecuteNonQuery();
                    result = new DatabaseInformationConnectionResult(true, string.Empty);
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Error during CanConnectHana: " + ex);
                    result = new DatabaseInformationConnectionResult(false, ex.Message);
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DatabaseInformationConnectionResult CanConnectMsSql(DatabaseInformation databaseInformation)
        {
            DatabaseInformationConnectionResult result;
            using (SqlConnection conn = new SqlConnection(databaseInformation.GetConnectionString()))
            {
                // Same probe as the HANA path, without the DUMMY table that the HANA query needs.
                SqlCommand cmdCreateTable = new SqlCommand("SELECT 'TEST'", conn);
                try
                {
                    cmdCreateTable.Connection.Open();
                    cmdCreateTable.ExecuteNonQuery();
                    result = new DatabaseInformationConnectionResult(true, string.Empty);
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Error during CanConnectMsSql: " + ex);
                    result = new DatabaseInformationConnectionResult(false, ex.Message);
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDatabaseInformation(string username, string password, bool useIntegratedSecurity)
        {
            // Unlike GetFromDatabase, this never adds the 'Setup' row; it throws when the row is
            // absent.
            B1UserTable ut = new B1UserTable("BOY_SBO_DBINFO");
            if (!(ut.GetByKey("Setup")))
            {
                throw new Exception("Unable to find configuration. Please restart add-on");
            }
            string databasePasswordEntrypted = DatabasePasswordEncrypt(password);
            var field = ut["U_BOY_DB_PASS"];
            // The encrypted text grows with the password: UTF-16 doubles the byte count, Rijndael
            // pads to 16-byte blocks and Base64 adds a third. A 10-character password becomes 20
            // bytes, then 32 cipher bytes, then 44 characters. When the result is longer than the
            // field, the user is told and nothing is saved or reloaded.
            if (databasePasswordEntrypted.Length > field.Size)
            {
                MessageBox.Show("The field in the database ([@BOY_SBO_DBINFO].U_BOY_DB_PASS) is too small to store the encrypted version of your password. Please manually increase the size of the field via Tools > Customization tools > User defined Fields - Management and restart the add-on or create a small lenght password.");
                return;
            }

            field.ValueAsString = databasePasswordEntrypted;
            ut["U_BOY_DB_USER"].ValueAsString = username;
            ut["U_BOY_UIS"].ValueAsBool = useIntegratedSecurity;
            // The cache is reloaded only after a successful update, so later reads return the new
            // credentials at once. On failure the exception carries the DI error number and
            // description.
            if (ut.Update())
            {
                Refresh();
            }
            else
            {
                throw new Exception("Could not update configuration: " + GetLastError.ErrorNumberAndDescription);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CreateDefaultConfig(B1UserTable ut)
        {
            // Both Code and Name are set to 'Setup', the key that GetByKey looks up afterwards.
            ut.Code = "Setup";
            ut.Name = "Setup";
            if (!(ut.Add()))
            {
                throw new Exception("Could not create default config: " + GetLastError.ErrorNumberAndDescription);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string DatabasePasswordDecrypt(string passwordEntrypted)
        {
            return Encryption.Decrypt(passwordEntrypted, GetSeed());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string DatabasePasswordEncrypt(string clearText)
        {
            return Encryption.Encrypt(clearText, GetSeed());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearCache()
        {
            _cacheddatabaseInformation = null;
        }

        /// <summary>
        /// Strings pass through UTF-16 bytes (Encoding.Unicode) and Base64. The 32-byte key and
        /// 16-byte IV both come from one PasswordDeriveBytes stream over the seed and a fixed salt.
        /// Encrypt and Decrypt round-trip only while seed, salt and draw order match.
        /// </summary>
        private static class Encryption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static byte[] Encrypt(byte[] clearData, byte[] key, byte[] iv)
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                Rijndael alg = Rijndael.Create();
                alg.Key = key;
                alg.IV = iv;
                CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(clearData, 0, clearData.Length);
                // Close writes the final padded block into the memory stream, so ToArray must come
                // after it.
                cs.Close();
                return ms.ToArray();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string Encrypt(string clearText, string password)
            {
                byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[]
                {
                1,
                2,
                3,
                4,
                5,
                6,
                7,
                8,
                9,
                10,
                11,
                12,
                13
            });
                // The key is drawn before the IV from the same derivation stream. Decrypt draws in
                // the same order, so changing the order in either method changes both values.
                return Convert.ToBase64String(Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16)));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private static byte[] Decrypt(byte[] cipherData, byte[] key, byte[] iv)
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                Rijndael alg = Rijndael.Create();
                alg.Key = key;
                alg.IV = iv;
                CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(cipherData, 0, cipherData.Length);
                // Close runs the final block and removes padding. A wrong key or corrupt text
                // surfaces here as a CryptographicException, and GetFromDatabase does not catch
                // it.
                cs.Close();
                return ms.ToArray();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string Decrypt(string cipherText, string password)
            {
                // Throws FormatException when the stored text is not valid Base64.
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[]
                {
                1,
                2,
                3,
                4,
                5,
                6,
                7,
                8,
                9,
                10,
                11,
                12,
                13
            });
                byte[] decryptedData = Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));
                // Decodes as UTF-16 to match Encoding.Unicode in Encrypt.
                return Encoding.Unicode.GetString(decryptedData);
            }
        }
    }
}
