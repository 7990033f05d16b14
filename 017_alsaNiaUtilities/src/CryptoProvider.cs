/*
 * Encrypts a string to Base64 and decrypts it back with Rijndael in CBC mode. Both methods build
 * the same 32-byte key from KeyPassword and the same IV from InitVector, so output of
 * EncryptString can be decrypted by DecryptString. DecryptString also needs a caller-supplied
 * value matching ExpectedSharedKey. No state is shared beyond the constants.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace alsaNia.Utilities
{
    /// <summary>
    /// Provides Encryption and Decryption services based on the Rijndael (AES) algorithm.
    /// </summary>
    public static class CryptoProvider
    {
        /// <summary>
        /// Encodes to the IV, which must be exactly one block: 16 bytes at Rijndael's default
        /// 128-bit block size.
        /// </summary>
        private const string InitVector = "IV_PLACEHOLDER16";
        /// <summary>
        /// Fed to PasswordDeriveBytes with a null salt, so both methods derive identical key bytes.
        /// </summary>
        private const string KeyPassword = "<key-password>";
        /// <summary>
        /// DecryptString compares its sharedKey argument to this by ordinal string equality.
        /// </summary>
        private const string ExpectedSharedKey = "<shared-key>";

        /// <summary>
        /// Encrypts the specified input using the Rijndael (AES) algorithm.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>Encrpyted String</returns>
        [MethodImpl (MethodImplOptions.NoInlining)]
        public static string EncryptString(string input)
        {
            #region Method variables
            var result = string.Empty;
            byte[] sharedKey;
            byte[] inputBuffer;
            byte[] key;
            ICryptoTransform encryptor;
            MemoryStream memoryStream;
            byte[] outputBuffer;
            #endregion

            sharedKey = Encoding.UTF8.GetBytes(InitVector);
            inputBuffer = Encoding.UTF8.GetBytes(input);
            // GetBytes(32) yields a 256-bit key.
            key = new PasswordDeriveBytes(KeyPassword, null).GetBytes(32);
            var cipher = new RijndaelManaged();
            // The IV is fixed, so equal inputs always give equal ciphertext.
            cipher.Mode = CipherMode.CBC;
            encryptor = cipher.CreateEncryptor(key, sharedKey);
            memoryStream = new MemoryStream();
            using (var outputStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                outputStream.Write(inputBuffer, 0, inputBuffer.Length);
                // Writes the last block with padding (PKCS7 by default), so output is a multiple
                // of 16 bytes; for example, a 5-byte input becomes 16 bytes, then 24 Base64
                // characters.
                outputStream.FlushFinalBlock();
                outputBuffer = memoryStream.ToArray();
                memoryStream.Close();
                outputStream.Close();
            }

            result = Convert.ToBase64String(outputBuffer);


            return result;
        }

        /// <summary>
        /// Decrypts the specified input using the Rijndael (AES) algorithm.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="sharedKey">The shared key.</param>
        /// <returns>Decrpyted String</returns>
        [MethodImpl (MethodImplOptions.NoInlining)]
        public static string DecryptString(string input, string sharedKey)
        {
            #region Method variables
            byte[] actSharedKey;
            byte[] inputBuffer;
            byte[] key;
            ICryptoTransform decriptor;
            MemoryStream memoryStream;
            byte[] outputBuffer = null;
            int decryptedInputLength;
            #endregion

            // A mismatch returns an empty string before input is decoded, so no exception is
            // raised for malformed input.
            if (sharedKey != ExpectedSharedKey)
            {
                return string.Empty;
            }

            actSharedKey = Encoding.ASCII.GetBytes(InitVector);
            // Throws FormatException if input is not valid Base64.
            inputBuffer = Convert.FromBase64String(input);
            key = new PasswordDeriveBytes(KeyPassword, null).GetBytes(32);
            var cipher = new RijndaelManaged();
            cipher.Mode = CipherMode.CBC;
            decriptor = cipher.CreateDecryptor(key, actSharedKey);
            memoryStream = new MemoryStream (inputBuffer);

            using(var outputStream = new CryptoStream(memoryStream, decriptor, CryptoStreamMode.Read))
            {
                // Padding only adds bytes, so the ciphertext length is always enough room for the
                // plaintext.
                outputBuffer = new byte[inputBuffer.Length];
                decryptedInputLength = outputStream.Read(outputBuffer, 0, outputBuffer.Length);
                memoryStream.Close();
                outputStream.Close();
            }

            // Only the bytes reported by Read are decoded, dropping the unused tail of the buffer.
            return Encoding.UTF8.GetString(outputBuffer, 0, decryptedInputLength);
        }
    }
}
