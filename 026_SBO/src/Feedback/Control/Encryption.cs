/*
 * Encrypts text with Triple DES in CBC mode with zero padding under a fixed key and IV, and
 * returns the ciphertext as uppercase hex with no separators.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SBO.Feedback.Control
{
	static class Encryption
	{
		internal static string Encrypt(string encode)
		{
			var key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_24BYTES!");
			var iv = Encoding.ASCII.GetBytes("IV_PLACE");

			// ASCII encoding turns every non-ASCII character into a question mark before
			// encryption.
			var buffer = Encoding.ASCII.GetBytes(encode);

			var tripleDes = TripleDES.Create();
			tripleDes.IV = iv;
			tripleDes.Key = key;
			tripleDes.Mode = CipherMode.CBC;
			// Input is padded with zero bytes up to a multiple of 8: a 10-byte input becomes 16
			// bytes, which is 32 hex characters.
			tripleDes.Padding = PaddingMode.Zeros;

			var transform = tripleDes.CreateEncryptor();
			return ByteArrayToString(transform.TransformFinalBlock(buffer, 0, buffer.Length));
		}

		private static string ByteArrayToString(byte[] ba)
		{
			// BitConverter gives "0A-FF" for the bytes 0x0A and 0xFF, and removing the dashes
			// leaves "0AFF".
			return BitConverter.ToString(ba).Replace("-", "");;
		}
	}
}
