/*
 * Checks that EncryptString changes the text, that DecryptString with the test's key restores it,
 * and that any other key yields an empty string without throwing.
 */
using alsaNia.Utilities;
using Xunit;

namespace alsaNia.Utilities.Tests
{
    public class CryptoProviderTests
    {
        [Fact]
        public void EncryptedStringComesBackOnlyWithTheExpectedSharedKey()
        {
            var encrypted = CryptoProvider.EncryptString("Invoice 4711");

            Assert.NotEqual("Invoice 4711", encrypted);
            Assert.Equal("Invoice 4711", CryptoProvider.DecryptString(encrypted, "<shared-key>"));
            Assert.Equal(string.Empty, CryptoProvider.DecryptString(encrypted, "wrong-key"));
        }
    }
}
