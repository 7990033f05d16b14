using System;
using System.Security.Cryptography;

namespace Elderix.Utilities
{
    public static class PasswordGenerator
    {
        // Letters and digits that cannot be mistaken for each other (no 0/O, 1/l/I).
        private const string Characters = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        /// <summary>
        /// A random password of the given length, drawn with a cryptographic random generator.
        /// </summary>
        public static string CreateRandomPassword(int length)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var result = new char[length];
            var buffer = new byte[4];
            using (var random = RandomNumberGenerator.Create())
            {
                for (var i = 0; i < length; i++)
                {
                    random.GetBytes(buffer);
                    result[i] = Characters[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)Characters.Length)];
                }
            }
            return new string(result);
        }
    }
}
