/*
 * Hashes the UTF-8 bytes of a text with an optional salt appended and writes the digest as
 * lower-case hex; MD5 is the only algorithm offered.
 */
using System.Security.Cryptography;
using System.Text;

namespace Elderix.Utilities
{
    public static class StringExtensions
    {
        public enum HashType
        {
            MD5
        }

        /// <summary>
        /// Hash of the UTF-8 text (followed by the salt, if any) as lower-case hex.
        /// </summary>
        public static string ComputeHash(string text, HashType hashType, byte[] salt)
        {
            var textBytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            // Null text counts as empty. Text "ab" with salt {1} hashes the bytes 0x61, 0x62,
            // 0x01.
            var data = new byte[textBytes.Length + (salt == null ? 0 : salt.Length)];
            textBytes.CopyTo(data, 0);
            if (salt != null)
            {
                salt.CopyTo(data, textBytes.Length);
            }

            byte[] hash;
            switch (hashType)
            {
                case HashType.MD5:
                    using (var algorithm = MD5.Create())
                    {
                        hash = algorithm.ComputeHash(data);
                    }
                    break;
                default:
                    // Reached only by HashType values cast from numbers outside its members.
                    throw new Exceptions.MissingCaseInSwitchStatementException(hashType);
            }

            var result = new StringBuilder(hash.Length * 2);
            foreach (var b in hash)
            {
                // Two hex digits per byte, so a 16-byte MD5 digest gives 32 characters.
                result.Append(b.ToString("x2"));
            }
            return result.ToString();
        }
    }
}
