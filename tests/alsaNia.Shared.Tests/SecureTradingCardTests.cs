/*
 * Tests the stored-card and payment flows against the shared test gateway server, using
 * controllers resolved from a Unity container. The container is built over a freshly reset payment
 * database. Each test builds its own instance, so the constructor clears the gateway's transaction
 * store and the database before anything runs. Helpers store a card for the fixed customer, read
 * the cards back from the gateway and from the card table, and authorize the order. The tests then
 * check that both sides agree after each operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;
using Unity;
using Xunit;

namespace alsaNia.Shared.Tests
{
    /// <summary>
    /// SecureTrading (007, on its gateway stand-in) through the container: the customer's stored card
    /// edited and deleted, the order's authorization voided or settled and partly refunded, the expiring
    /// cards and a card entered on the hosted page made permanent.
    /// </summary>
    [Collection("Payments")]
    public class SecureTradingCardTests
    {
        /// <summary>
        /// Shared with every test in the "Payments" collection; its transaction store is read and
        /// cleared only while holding Store.Sync.
        /// </summary>
        private readonly GatewayFixture _gatewayServer;
        private readonly UnityContainer _container;
        private readonly IBusinessPartnerCreditCardController _cards;
        private readonly IGatewayController _gateway;
        private readonly string _customer;

        /// <summary>
        /// Runs before every test, so no card, authorization or gateway transaction carries over
        /// from an earlier test.
        /// </summary>
        public SecureTradingCardTests(GatewayFixture gatewayServer)
        {
            _gatewayServer = gatewayServer;
            lock (gatewayServer.Server.Store.Sync)
                gatewayServer.Server.Store.Transactions.Clear();
            PaymentDatabase.Reset();
            // The container is built from the stored configuration with the database identifier
            // set, so every controller resolved below works against "DB1".
            var config = new StoredConfigurationController().Stored;
            config.DatabaseIdentifier = "DB1";
            _container = PaymentDatabase.Container(config, new AddOnServices());
            _cards = _container.Resolve<IBusinessPartnerCreditCardController>();
            _gateway = _container.Resolve<IGatewayController>();
            // The gateway-side customer identifier is looked up once from the test card code; all
            // helpers store and list cards under it.
            _customer = _container.Resolve<IBusinessPartnerController>().GetGatewayBusinessPartnerIdentifier(PaymentDatabase.CardCode);
        }

        /// <summary>
        /// Stores a VISA test card with fixed holder and address details for the customer and
        /// returns the transaction reference the card controller hands back. Only the expiry month
        /// and year vary between tests.
        /// </summary>
        private string StoreCard(int expiryMonth, int expiryYear)
        {
            return _cards.AddCreditCardToBusinessPartner(new GatewayAddCreditCardRequest(_customer, _customer, PaymentDatabase.CardCode,
                "John", "Smith", "12", "High Street", string.Empty, "Leeds", "West Yorkshire", "AB1 2CD", "GB", "4111111111111111",
                "VISA", expiryMonth, expiryYear, "123", "EUR", "Company card", "john@example.com"));
        }

        private List<CreditCardLine> CardsAtTheGateway()
        {
            // An empty list is passed as the second request argument, so the gateway returns every
            // card it holds for the customer.
            return _gateway.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest(_customer, new List<string>()));
        }

        private System.Data.DataRow[] StoredCards()
        {
            // Reads the card rows straight from the database table, bypassing the controllers, so
            // tests can compare the local copy with the gateway's.
            return PaymentDatabase.Run("SELECT U_TransRef, U_FIRSTNAME, U_LASTNAME, U_CITY FROM [@BOY_E0_CREDITCAEX]").Rows.Cast<System.Data.DataRow>().ToArray();
        }

        private GatewayInteractionLine AuthorizeTheOrder()
        {
            // The stand-in's card holder has no record at the bank: the address check warnings do not stop it.
            _container.Resolve<IAuthorizationController>().DoAutomaticAuthorizationIfNeededAndEnabled(PaymentDatabase.OrderEntry, "17");
            // Assert.Single fails the test unless exactly one successful authorization is linked
            // to the order and its base documents.
            return Assert.Single(_container.Resolve<IAuthorizationGatewayInteractionController>()
                .GetSuccessfullAuthorizationsRelatedToDocumentAndBaseDocuments(PaymentDatabase.OrderEntry, "17", false));
        }

        [Fact]
        public void EditedCardIsStoredAgainUnderANewReference()
        {
            var card = StoreCard(12, 2030);

            _cards.EditCreditCardDetails(new GatewayEditCreditCardRequest("Jane", "Doe", "jane@example.com", "7", "Low Road", string.Empty,
                "York", "North Yorkshire", "YO1 1AA", "GB", "EUR", card, _customer, _customer));

            var stored = Assert.Single(StoredCards());
            // An edit does not update the card in place: the table still holds one row, but under
            // a new reference with the new surname.
            Assert.NotEqual(card, stored["U_TransRef"]);
            Assert.Equal("Doe", stored["U_LASTNAME"]);
            var atGateway = Assert.Single(CardsAtTheGateway());
            Assert.Equal(stored["U_TransRef"], atGateway.TransactionReference);
            Assert.Equal("York", atGateway.City);
            // The gateway reports the number masked, keeping the first six and last four digits
            // and hiding the six between.
            Assert.Equal("411111######1111", atGateway.CreditCardNumber);
        }

        [Fact]
        public void DeletedCardLeavesTheDatabaseAndTheGateway()
        {
            var card = StoreCard(12, 2030);

            _cards.DeleteCreditCard(PaymentDatabase.CardCode, card);

            Assert.Empty(StoredCards());
            Assert.Empty(CardsAtTheGateway());
        }

        [Fact]
        public void VoidedAuthorizationIsCancelledAtTheGateway()
        {
            StoreCard(12, 2030);
            var authorization = AuthorizeTheOrder();

            _container.Resolve<IAuthorizationGatewayInteractionController>().VoidAllAuthorizationsForDocument(PaymentDatabase.OrderEntry, "17", PaymentDatabase.CardCode);

            var line = _container.Resolve<IAuthorizationGatewayInteractionController>().GetInteractionLineFromCode(authorization.Code);
            Assert.Equal(SettleStages.Void, line.GatewayStatus);
            // The gateway transaction's settle status is read under the store lock, because the
            // server may write to the same list.
            lock (_gatewayServer.Server.Store.Sync)
                Assert.Equal(3, _gatewayServer.Server.Store.Transactions.Single(t => t.Reference == authorization.CurrentTransactionReference).SettleStatus);
        }

        [Fact]
        public void SettledOrderIsPartlyRefunded()
        {
            var card = StoreCard(12, 2030);
            var authorization = AuthorizeTheOrder();
            // The settlement uses the order total and the references that the authorization
            // returned, so the refunds below target the settled transaction.
            var settlement = _gateway.SettleAuthorization(new GatewaySettleAuthorizationRequest(card, authorization.CurrentTransactionReference,
                PaymentDatabase.OrderTotal, "EUR", "SO 42", DateTime.Today, PaymentDatabase.OrderEntry, "17", authorization.GeneratedOrderReference));
            // The refund request always names the settlement's reference, so each call refunds
            // against that same settled transaction.
            Func<decimal, GatewayRefundTransactionResponse> refund = amount => _gateway.RefundSettlementWithOrWithoutTransactionReference(
                new GatewayRefundTransactionRequest(_customer, card, settlement.TransactionReference, amount, "SO 42", "EUR", false, false, authorization.GeneratedOrderReference));

            var refunded = refund(25.50m);

            Assert.False(refunded.WasResponseAnErrorCode);
            Assert.Equal(25.50m, refunded.Amount);
            Assert.Equal(settlement.TransactionReference, refunded.ParentTransactionReference);
            // After 25.50 has already been refunded, a further refund of 100.01 must come back as
            // an error response rather than throw.
            Assert.True(refund(100.01m).WasResponseAnErrorCode);
        }

        [Fact]
        public void DeliveryOfTheOrderIsListedOnceAmongItsParents()
        {
            // Adds one delivery line whose base is entry 42 of type "17", the object type the
            // tests use for the order.
            PaymentDatabase.Run("INSERT INTO DLN1 (DocEntry, LineNum, ObjType, BaseEntry, BaseType) VALUES (7, 0, '15', 42, '17')");

            var parents = _container.Resolve<IDocumentRelationController>().GetParentDataFromDocEntryAndObjectType(PaymentDatabase.OrderEntry, "17");

            Assert.Equal(7, Assert.Single(parents).DocEntry);
        }

        /// <summary>
        /// Replaces the refund repository for one test. Inserts are dropped, and every document
        /// query returns a single refund of 10 EUR whose reference is "R" followed by the document
        /// entry.
        /// </summary>
        private class RefundStore : IRefundRepositoryController
        {
            public void InsertRefundLine(RefundLine line) { }
            public List<RefundLine> GetRefundLines() { return new List<RefundLine>(); }
            public List<RefundLine> GetRefundLinesForDocEntryAndType(int docEntry, string objectType)
            {
                return new List<RefundLine> { new RefundLine(docEntry, objectType, false, DateTime.Today, string.Empty, false, "R" + docEntry, "EUR", 10m,
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, SettleStages.Refund) };
            }
        }

        [Fact]
        public void EveryRefundOfTheCreditNoteIsInItsLog()
        {
            // Adds two payment rows, 101 and 102, that both point to document 5 of type "14".
            PaymentDatabase.Run("INSERT INTO VPM2 (DocNum, DocEntry, InvType) VALUES (101, 5, '14'), (102, 5, '14')");
            // Registered after the container was built, so the log controller resolved next is
            // given this repository instead of the database-backed one.
            _container.RegisterInstance<IRefundRepositoryController>(new RefundStore());

            var log = _container.Resolve<IGatewayInteractionLogController>().GetLogForDocumentAndRelatedDocuments(5, "14");

            // Only log lines of type "46" are checked. Their DocEntry values must be the two
            // payment numbers, in insertion order.
            Assert.Equal(new[] { 101, 102 }, log.Where(x => x.ObjectType == "46").Select(x => x.DocEntry));
        }

        [Fact]
        public void CardsExpiringThisMonthOrNextAreTheStoredOnesDueSoon()
        {
            var next = DateTime.Today.AddMonths(1);
            var expiring = StoreCard(next.Month, next.Year);
            // A card expiring in 12/2030 is stored as well, so that it must be left out of the
            // expiring list.
            StoreCard(12, 2030);

            var line = Assert.Single(_gateway.GetExpiringCreditcards());

            Assert.Equal(expiring, line.TransactionReference);
            Assert.Equal(PaymentDatabase.CardCode, line.CardCode);
        }

        [Fact]
        public void CardExpiringThisMonthIsStillOffered()
        {
            // Tomorrow's month: on a month's last day a card expiring that day is not offered.
            var month = DateTime.Today.AddDays(1);
            var card = StoreCard(month.Month, month.Year);

            Assert.Equal(card, Assert.Single(_cards.GetCachedCreditCardsThatAreNotExpiredFromCardCode(PaymentDatabase.CardCode)).TransactionReference);
        }

        [Fact]
        public void CardExpiringThisMonthIsStillOfferedAfterARefreshFromTheGateway()
        {
            // Tomorrow's month: on a month's last day a card expiring that day is not offered.
            var month = DateTime.Today.AddDays(1);
            var card = StoreCard(month.Month, month.Year);

            // The refresh reloads the cached cards from the gateway, and the card must still pass
            // the not-expired filter afterwards.
            _cards.RefreshCreditCardDataFromGateway(PaymentDatabase.CardCode);

            Assert.Equal(card, Assert.Single(_cards.GetCachedCreditCardsThatAreNotExpiredFromCardCode(PaymentDatabase.CardCode)).TransactionReference);
        }

        [Fact]
        public void CardEnteredOnTheHostedPageIsMadePermanentForTheCustomer()
        {
            // The card is added under a page identifier rather than the customer, so its reference
            // is a temporary one.
            var entered = _gateway.AddCreditCard(new GatewayAddCreditCardRequest("PAGE-1", "PAGE-1", "PAGE-1", "John", "Smith", "12",
                "High Street", string.Empty, "Leeds", "West Yorkshire", "AB1 2CD", "GB", "4111111111111111", "VISA", 12, 2030, "123",
                "EUR", string.Empty, "john@example.com"));

            var permanent = _gateway.MakeTemporaryTokenPermanent(new GatewayMakeTemporaryTokenPermanentRequest(
                entered.CreditCardTransactionReference, _customer, "john@example.com", "High Street", "12", "AB1 2CD"));

            Assert.True(permanent.Success);
            // Expiry 12/2030 becomes the last day of that month, 31 December 2030.
            Assert.Equal(new DateTime(2030, 12, 31), permanent.ExpirationDate);
            // The permanent token becomes the customer's only card at the gateway.
            Assert.Equal(permanent.Token, Assert.Single(CardsAtTheGateway()).TransactionReference);
            // A reference that the test never created cannot be made permanent, so Success is
            // false.
            Assert.False(_gateway.MakeTemporaryTokenPermanent(new GatewayMakeTemporaryTokenPermanentRequest(
                "9-9-999", _customer, "john@example.com", "High Street", "12", "AB1 2CD")).Success);
        }
    }
}
