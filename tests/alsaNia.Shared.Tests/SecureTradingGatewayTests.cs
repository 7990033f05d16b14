/*
 * Runs the SecureTrading gateway controller against a local GatewayServer. GatewayFixture starts
 * the server once for the Payments collection and puts its URL in the SECURETRADING_GATEWAY_URL
 * environment variable. StoredConfigurationController keeps a Config in memory whose credentials
 * match the server's. The tests store a card, then authorize and settle an amount on it, list
 * stored cards by reference and check credential validation. The encryption test writes the
 * configuration back, then checks that the password is stored encrypted and read back in plain
 * text.
 */
using System;
using alsaNia.Gateway.SecureTrading.Model;
using alsaNia.Shared.Control;
using alsaNia.Shared.Control.Helpers;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;
using SecureTradingGateway;
using Xunit;

namespace alsaNia.Shared.Tests
{
    /// <summary>Starts the gateway stand-in once and points the SecureTrading client at it.</summary>
    public sealed class GatewayFixture : IDisposable
    {
        public const string Site = "site12345";
        public const string User = "shop@example.com";
        public const string Password = "s3cret";
        /// <summary>
        /// These are the credentials the server accepts; the stored Config and the credential test
        /// use the same constants.
        /// </summary>
        public readonly GatewayServer Server = new GatewayServer(User, Password, Site);

        public GatewayFixture()
        {
            Server.Start();
            // Server.Url is read only after Start has run.
            Environment.SetEnvironmentVariable("SECURETRADING_GATEWAY_URL", Server.Url);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    /// <summary>The configuration as a consumer of the library keeps it: read from its store.</summary>
    internal class StoredConfigurationController : BaseConfigurationController
    {
        public Config Stored = new Config
        {
            Gateway = Gateways.SecureTrading,
            StSiteReference = GatewayFixture.Site,
            StUser = GatewayFixture.User,
            StPassword = GatewayFixture.Password,
            StSiteSecurity = string.Empty,
            StAccountTypeDescription = "ECOM",
        };

        public override void UpdateConfiguration(Config configuration)
        {
            // Stores the result of CloneConfig rather than the caller's object.
            // SetEncryptedInformation then works on the stored copy, which the encryption test
            // finds with EncryptionVersion.Version1 and a changed password.
            Stored = configuration.CloneConfig();
            SetEncryptedInformation(Stored);
        }

        protected override Config GetConfigurationFromDatabase()
        {
            // Returns a CloneConfig of whatever UpdateConfiguration last stored.
            return Stored.CloneConfig();
        }
    }

    [Collection("Payments")]
    public class SecureTradingGatewayTests
    {
        /// <summary>
        /// xUnit creates a new test class for each test, so each test gets its own controller and
        /// configuration.
        /// </summary>
        private readonly SecureTradingGatewayController _gateway = new SecureTradingGatewayController(new StoredConfigurationController());

        private GatewayAddCreditCardReponse AddCard()
        {
            // The reference in the response is what the later calls use to address the stored
            // card.
            return _gateway.AddCreditCard(new GatewayAddCreditCardRequest("C0001", "C0001", "C0001", "John", "Smith", "12",
                "High Street", string.Empty, "Leeds", "West Yorkshire", "AB1 2CD", "GB", "4111111111111111", "VISA", 12, 2030,
                "123", "GBP", string.Empty, "john@example.com"));
        }

        [Fact]
        public void DocumentAmountIsAuthorizedOnTheStoredCardAndSettled()
        {
            var card = AddCard();
            // Only the last four digits come back, behind the XXXX mask.
            Assert.Equal("XXXX1111", card.CreditCardNumber);

            var authorization = _gateway.Authorize(new GatewayAuthorizationRequest("C0001", 125.50m, "SO 42",
                card.CreditCardTransactionReference, "GBP", 42, 42, "17", "0000421712000"));
            Assert.False(authorization.WasResponseAnErrorCode);
            Assert.Equal(125.50m, authorization.Amount);

            // Settlement names both the stored card and the authorization, and the server reports
            // the authorization as its parent.
            var settlement = _gateway.SettleAuthorization(new GatewaySettleAuthorizationRequest(card.CreditCardTransactionReference,
                authorization.TransactionReference, 125.50m, "GBP", "SO 42", DateTime.Today, 42, "17", "0000421712000"));
            Assert.False(settlement.WasResponseAnErrorCode);
            Assert.Equal(authorization.TransactionReference, settlement.ParentTransactionReference);
        }

        [Fact]
        public void StoredCardsAreListedByTheirIdentifier()
        {
            var card = AddCard();

            var cards = _gateway.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest("C0001",
                new System.Collections.Generic.List<string> { card.CreditCardTransactionReference }));

            // Fails unless exactly one card comes back for the one reference given.
            var line = Assert.Single(cards);
            Assert.Equal("Smith", line.LastName);
        }

        [Fact]
        public void CredentialTestTellsAWrongPasswordFromAGoodOne()
        {
            var validator = new GatewayValidateCredentialsController();
            Func<string, SecureTradingLoginDetails> login = password =>
                new SecureTradingLoginDetails(GatewayFixture.Site, GatewayFixture.User, password, string.Empty, AccountTypeDescription.Ecom);

            Assert.True(validator.TestSecureTradingCredentials(login(GatewayFixture.Password)).Success);
            var refused = validator.TestSecureTradingCredentials(login("wrong"));
            Assert.False(refused.Success);
            // The exact error text from the server is checked.
            Assert.Equal("Invalid username or password", refused.ErrorMessage);
        }
    }

    public class ConfigurationEncryptionTests
    {
        [Fact]
        public void GatewayPasswordIsStoredEncryptedAndReadBackInPlainText()
        {
            var controller = new StoredConfigurationController();
            // Works on a clone, so the update gets a Config separate from the one the controller
            // handed out.
            var config = controller.GetConfiguration().CloneConfig();

            controller.UpdateConfiguration(config);

            Assert.Equal(EncryptionVersion.Version1, controller.Stored.EncryptionVersion);
            Assert.NotEqual(GatewayFixture.Password, controller.Stored.StPassword);
            // Makes the next GetConfiguration read the store again, so the plain password shows
            // the full encrypt and decrypt round trip.
            controller.ForceRefreshCache();
            Assert.Equal(GatewayFixture.Password, controller.GetConfiguration().StPassword);
        }
    }
}
