/*
 * Encrypt turns the text into UTF-16 bytes, runs them through Transform and returns Base64, and
 * Decrypt undoes these steps in reverse order. Transform derives the key and IV from the password
 * and a fixed salt on every call, so a value can only be read back with the password it was
 * encrypted with.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Elderix.Utilities
{
    /// <summary>
    /// Symmetric encryption of short texts (stored passwords) with a key derived from a password:
    /// AES (Rijndael) over the UTF-16 text, result as Base64. The same scheme as the framework's
    /// database password encryption (SBO.QuariFen.Control.DatabaseInformationController).
    /// </summary>
    public static class Encryption
    {
        /// <summary>
        /// Both directions must use this same salt, or values already stored can no longer be
        /// decrypted.
        /// </summary>
        private static readonly byte[] Salt = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };

        public static string Encrypt(string clearText, string password)
        {
            var clearBytes = Encoding.Unicode.GetBytes(clearText);
            return Convert.ToBase64String(Transform(clearBytes, password, encrypt: true));
        }

        public static string Decrypt(string cipherText, string password)
        {
            var cipherBytes = Convert.FromBase64String(cipherText);
            return Encoding.Unicode.GetString(Transform(cipherBytes, password, encrypt: false));
        }

        private static byte[] Transform(byte[] data, string password, bool encrypt)
        {
#pragma warning disable 618 // PasswordDeriveBytes keeps the stored values readable
            var keyBytes = new PasswordDeriveBytes(password, Salt);
#pragma warning restore 618
            using (var algorithm = Rijndael.Create())
            {
                // The key (32 bytes, 256 bits) and then the IV (16 bytes) come from one derivation
                // in this order, so swapping the two calls would change both values.
                algorithm.Key = keyBytes.GetBytes(32);
                algorithm.IV = keyBytes.GetBytes(16);
                using (var output = new MemoryStream())
                {
                    using (var stream = new CryptoStream(output,
                                                         encrypt ? algorithm.CreateEncryptor() : algorithm.CreateDecryptor(),
                                                         CryptoStreamMode.Write))
                    {
                        // Disposing the CryptoStream writes the final padded block before ToArray
                        // reads the output. For example, 10 characters give 20 bytes, which become
                        // 32 bytes of cipher text and 44 Base64 characters.
                        stream.Write(data, 0, data.Length);
                    }
                    return output.ToArray();
                }
            }
        }
    }
}
