/*
 * Tests SecureTradingController against a local GatewayServer that GatewayFixture starts once for
 * the test class and publishes through an environment variable. Each test builds a controller from
 * the site and password the server was created with. Tests store cards under distinct customer
 * identifiers, so tests sharing the server do not see each other's cards. Stored-card references
 * then feed authorise, settle, cancel, refund and account-check requests. Some tests write
 * cardholder records into the server's store directly to control what the address and
 * security-code checks report.
 */
using System;
using System.Linq;
using System.Net;
using alsaNia.Gateway.SecureTrading.Control;
using alsaNia.Gateway.SecureTrading.Model;
using SecureTradingGateway;
using Xunit;

namespace alsaNia.Gateway.SecureTrading.Tests
{
    /// <summary>Starts the gateway stand-in once and points the client at it.</summary>
    public sealed class GatewayFixture : IDisposable
    {
        public const string Site = "site12345";
        public readonly GatewayServer Server = new GatewayServer("shop@example.com", "s3cret", Site);

        public GatewayFixture()
        {
            Server.Start();
            // The URL is set after Start, from the running server. The variable is process-wide,
            // so every controller in the run talks to this server.
            Environment.SetEnvironmentVariable("SECURETRADING_GATEWAY_URL", Server.Url);
        }

        public void Dispose()
        {
            // Runs once, after every test in the class has finished.
            Server.Dispose();
        }
    }

    public class SecureTradingControllerTests : IClassFixture<GatewayFixture>
    {
        private const string Visa = "4111111111111111";
        private readonly GatewayFixture _fixture;
        /// <summary>
        /// xUnit creates a class instance per test, so each test gets its own controller while
        /// sharing the fixture's server.
        /// </summary>
        private readonly SecureTradingController _controller = Controller(GatewayFixture.Site, "s3cret");

        public SecureTradingControllerTests(GatewayFixture fixture)
        {
            _fixture = fixture;
        }

        private static SecureTradingController Controller(string site, string password)
        {
            // Only site and password vary here, which lets the credentials test build controllers
            // with a wrong site or a wrong password.
            return new SecureTradingController(new SecureTradingLoginDetails(site, "shop@example.com", password, "", AccountTypeDescription.Ecom));
        }

        private static SecureTradingCardStoreRequest Card(string customer, string pan = Visa, string reference = null, string premise = "12",
            string postcode = "AB1 2CD", string securityCode = "123")
        {
            return new SecureTradingCardStoreRequest(reference, pan, "12/2030", securityCode, "GBP", true, "VISA", "Mr", "John", "", "Smith", "",
                premise, "High Street", "Leeds", "West Yorkshire", "GB", postcode, "john@example.com", "0113 496 0000", PhoneType.Mobile, customer);
        }

        private string StoreCard(string customer)
        {
            var stored = _controller.StoreCreditCardInformationUsingAuthorization(Card(customer));
            // Storing must succeed here, so a failed store stops the test at this point rather
            // than at a later lookup.
            Assert.Equal("0", stored.ErrorCode);
            return stored.TransactionReference;
        }

        [Fact]
        public void StoredCardIsListedForItsCustomer()
        {
            string reference = StoreCard("C-STORE");

            var card = _controller.GetCreditCardsFromIdentifier(new SecureTradingCreditCardSearchRequest("C-STORE")).Single();

            Assert.Equal(reference, card.TransactionReference);
            // The listed number keeps only the first six and last four digits; the rest is masked
            // with '#'.
            Assert.Equal("411111######1111", card.CardNumber);
            Assert.Equal(new DateTime(2030, 12, 1), card.Expiration);
            Assert.Equal("Smith", card.LastName);
            Assert.Equal(PhoneType.Mobile, card.PhoneType);
            Assert.True(card.CreditCardActive);
        }

        [Fact]
        public void UpdatingAStoredCardAuthorisesItsCardWithTheNewAddress()
        {
            string reference = StoreCard("C-UPDATE");

            var updated = _controller.StoreCreditCardInformationUsingAuthorization(Card("C-UPDATE", reference: reference, premise: "99"));

            Assert.Equal("0", updated.ErrorCode);
            var cards = _controller.GetCreditCardsFromIdentifier(new SecureTradingCreditCardSearchRequest("C-UPDATE"));
            var line = cards.Single(c => c.TransactionReference == updated.TransactionReference);
            Assert.Equal("99", line.Premise);
            Assert.Equal("411111######1111", line.CardNumber);
        }

        [Fact]
        public void RemovedCardIsNoLongerListed()
        {
            string reference = StoreCard("C-REMOVE");

            var removed = _controller.RemoveCreditCardFromStore(reference);

            Assert.Equal("0", removed.Error.Code);
            Assert.Empty(_controller.GetCreditCardsFromIdentifier(new SecureTradingCreditCardSearchRequest("C-REMOVE")));
        }

        [Fact]
        public void AuthoriseThenSettleChargeTheStoredCardInMinorUnits()
        {
            string card = StoreCard("C-AUTH");

            var authorised = _controller.Authorize(new SecureTradingAuthorizeAndOrSettleRequest("SO-1", card, "GBP", 12.345m, DateTime.MinValue, 2));
            var settled = _controller.Settle(new SecureTradingAuthorizeAndOrSettleRequest("SO-1", authorised.TransactionReference, "GBP", 12.35m,
                new DateTime(2030, 1, 31), 0));

            Assert.Equal("0", authorised.ErrorCode);
            Assert.Equal(12.35m, authorised.Amount);
            Assert.Equal(2, authorised.SettleStatus);
            Assert.Equal(card, authorised.ParentTransactionReference);
            Assert.False(authorised.Live);
            Assert.Equal(new DateTime(2030, 1, 31), settled.SettleDueDate);
            Assert.Equal(0, settled.SettleStatus);
            Assert.Equal("411111######1111", settled.CardNumber);
        }

        [Fact]
        public void CancelledTransactionShowsCancelledAndCannotBeCancelledAgain()
        {
            var authorised = _controller.Authorize(new SecureTradingAuthorizeAndOrSettleRequest("SO-2", StoreCard("C-CANCEL"), "GBP", 5m, DateTime.MinValue, 0));
            var request = new SecureTradingCancelTransactionRequest(authorised.TransactionReference);

            Assert.Equal("0", _controller.CancelTransaction(request).Error.Code);
            // Repeating the same cancel request must fail. The later search still finds the
            // record, with its settle status changed.
            Assert.NotEqual("0", _controller.CancelTransaction(request).Error.Code);
            var record = _controller.Search(new SecureTradingSearchRequest { TransactionReference = authorised.TransactionReference }).Response.RecordsFound.Single();
            Assert.Equal(3, record.Settlement.SettleStatus);
        }

        [Fact]
        public void RefundIsLimitedToWhatIsLeftOfTheAuthorisation()
        {
            var authorised = _controller.Authorize(new SecureTradingAuthorizeAndOrSettleRequest("SO-3", StoreCard("C-REFUND"), "GBP", 10m, DateTime.MinValue, 0));

            // With 10 authorised, refunding 7.5 leaves 2.5, so the following refund of 3 is
            // refused and names baseamount as the failing field.
            var refund = _controller.Refund(new SecureTradingRefundRequest("RF-1", authorised.TransactionReference, "GBP", 7.5m, false));
            var tooMuch = _controller.Refund(new SecureTradingRefundRequest("RF-2", authorised.TransactionReference, "GBP", 3m, false));

            Assert.Equal("0", refund.ErrorCode);
            Assert.Equal(7.50m, refund.Amount);
            Assert.Equal(authorised.TransactionReference, refund.ParentTransactionReference);
            Assert.NotEqual("0", tooMuch.ErrorCode);
            Assert.Equal("baseamount", tooMuch.ErrorData);
        }

        [Fact]
        public void AccountCheckReportsAddressAndPostcodeAgainstTheCardholderRecord()
        {
            const string pan = "5555555555554444";
            // Seeds a cardholder record for this card number directly in the server's store while
            // holding Store.Sync. Its premise and security code equal Card's defaults, but the
            // postcode differs from "AB1 2CD". So the check reports the address matched and the
            // postcode not matched.
            lock (_fixture.Server.Store.Sync)
                _fixture.Server.Store.Cardholders[pan] = new CardholderRecord { Premise = "12", Postcode = "ZZ9 9ZZ", SecurityCode = "123" };
            var stored = _controller.StoreCreditCardInformationUsingAuthorization(Card("C-CHECK", pan));

            // A zero-amount check on the stored card's reference; the store's own CVV and AVS
            // texts are asserted too.
            var check = _controller.AccountCheck(new SecureTradingAccountCheckRequest("GBP", 0m, stored.TransactionReference));

            Assert.Equal("0", check.ErrorCode);
            Assert.Equal(SecurityReponseType.Matched, check.AddressSecurityReponse);
            Assert.Equal(SecurityReponseType.NotMatched, check.PostCodeSecurityResponse);
            Assert.Equal("CCV code matched.", stored.CvvStatus);
            Assert.Contains("Zip code does not match bank records.", stored.AvsStatus);
            Assert.Contains("Premise (House no.) matched.", stored.AvsStatus);
        }

        [Fact]
        public void AuthorisationFlagsAPostcodeMismatchWhenNoPremiseIsGiven()
        {
            const string pan = "4012888888881881";
            lock (_fixture.Server.Store.Sync)
                _fixture.Server.Store.Cardholders[pan] = new CardholderRecord { Premise = "12", Postcode = "ZZ9 9ZZ", SecurityCode = "123" };
            // The card is stored with an empty premise against a record that has premise "12" and
            // a different postcode.
            var stored = _controller.StoreCreditCardInformationUsingAuthorization(Card("C-NOPREMISE", pan, premise: ""));

            var authorised = _controller.Authorize(new SecureTradingAuthorizeAndOrSettleRequest("SO-4", stored.TransactionReference, "GBP", 5m, DateTime.MinValue, 0));

            Assert.Equal("Postcode: 4 | Address: 0", authorised.AVSCheckCode);
            Assert.True(authorised.AVSCheckError);
        }

        [Fact]
        public void InvalidCardNumberIsRefusedWithTheField()
        {
            // Differs from the Visa constant only in its last digit. It is refused with ErrorData
            // naming the pan field, and no reference is returned.
            var stored = _controller.StoreCreditCardInformationUsingAuthorization(Card("C-BAD", "4111111111111112"));

            Assert.Equal("30000", stored.ErrorCode);
            Assert.Equal("pan", stored.ErrorData);
            Assert.True(string.IsNullOrEmpty(stored.TransactionReference));
        }

        [Fact]
        public void SearchAnswersForValidCredentialsOnly()
        {
            var search = new SecureTradingSearchRequest();

            Assert.Equal("TRANSACTIONQUERY", _controller.Search(search).Response.Type);
            // A wrong site still gets a response body, of type ERROR with "Invalid field". A wrong
            // password fails at the HTTP level with a 401 WebException, so the two cases surface
            // differently to callers.
            var wrongSite = Controller("other-site", "s3cret").Search(search).Response;
            Assert.Equal("ERROR", wrongSite.Type);
            Assert.Equal("Invalid field", wrongSite.Error.Message);
            var refused = Assert.Throws<WebException>(() => Controller(GatewayFixture.Site, "wrong").Search(search));
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)refused.Response).StatusCode);
        }
    }
}
