/*
 * Builds the authentication value for request headers. It is the MD5 hash of SenderId, Password
 * and TransactionId joined in that order, written as 32 uppercase hex digits.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using QuickCreate.Control.CompanyHouseUk;

namespace QuickCreate.Model.CompanyHouse
{
    public static class ConfigurationEncryptionExtensions
    {
        public static String Md5EncryptedKey(this CompanyHouseConfiguration configuration)
        {
            // TransactionId is part of the hashed text, so a key computed before the ID advances
            // does not match the new ID.
            var temp = $"{configuration.SenderId}{configuration.Password}{configuration.TransactionId}";
            var md5 = MD5.Create();

            // ASCII encoding turns any non-ASCII character into '?' before hashing.
            var bytes = Encoding.ASCII.GetBytes(temp);

            var hash = md5.ComputeHash(bytes);

            // Convert to a hex string for transmission
            var output = new StringBuilder();
            for (var i = 0; i < hash.Length; i++)
            {
                output.Append(hash[i].ToString("X2"));
            }
            return output.ToString();
        }
    }
}
