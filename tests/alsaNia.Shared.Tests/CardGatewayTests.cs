/*
 * Each test resets the payment database, opens the merchant accounts the gateway simulators
 * accept, and builds a Unity container from a Config naming one gateway. Controllers are resolved
 * from that container, so they share its configuration and the database. Most gateway tests check
 * credentials, then run the shared path: store a card for the customer, authorize the order
 * automatically, settle the authorization, and refund part of the settlement. Other tests cover
 * demo-mode logging, a failing authorization and the level 2 data read from invoices and payments.
 * The Payments collection keeps these tests from running in parallel with others in it.
 */
using System;
using System.Linq;
using alsaNia.Gateway.Authorize.Control;
using alsaNia.Gateway.Authorize.Model;
using alsaNia.Gateway.CyberSource.Control;
using alsaNia.Gateway.CyberSource.Model;
using alsaNia.Gateway.eWay.Control;
using alsaNia.Gateway.eWay.Model;
using alsaNia.Gateway.Moneris.Control;
using alsaNia.Gateway.Moneris.Model;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;
using Unity;
using Xunit;

namespace alsaNia.Shared.Tests
{
    /// <summary>
    /// Each configured gateway, through the container: its credentials checked, a card stored for the
    /// customer, the sales order's total authorized on it, settled, and part of it refunded.
    /// </summary>
    [Collection("Payments")]
    public class CardGatewayTests
    {
        /// <summary>
        /// xUnit creates a new instance per test, so the approval updates recorded here start empty
        /// in each test.
        /// </summary>
        private readonly AddOnServices _services = new AddOnServices();

        public CardGatewayTests()
        {
            // Every test starts from the reset payment data, so single-row assertions on the card,
            // log and authorization tables hold.
            PaymentDatabase.Reset();
        }

        [Fact]
        public void AuthorizeNetChargesTheOrderOnTheStoredCard()
        {
            // The merchant opened must match the Config's login and key, or the credential check
            // and the card store would be refused.
            AuthorizeNetMerchants.Open("an-login", "an-key");
            var container = PaymentDatabase.Container(new Config { Gateway = Gateways.AuthorizeNet, AuApiLogin = "an-login", AuTransactionKey = "an-key", DatabaseIdentifier = "DB1" }, _services);

            var credentials = container.Resolve<IGatewayValidateCredentialsController>();
            Assert.True(credentials.TestAuthorizeNetCredentials(new AuthorizeNetLoginDetails("an-login", "an-key", false)).Success);
            // Same login with a different key must fail, so the check really compares the key.
            Assert.False(credentials.TestAuthorizeNetCredentials(new AuthorizeNetLoginDetails("an-login", "wrong", false)).Success);

            StoreCardThenAuthorizeSettleAndRefundTheOrder(container, "Visa");
        }

        [Fact]
        public void CyberSourceChargesTheOrderOnTheStoredCard()
        {
            CyberSourceMerchants.Open("cs-merchant", "Y2FxkYyaeCFbpKB=");
            var container = PaymentDatabase.Container(new Config { Gateway = Gateways.CyberSource, CyberSourceMerchantId = "cs-merchant", CyberSourceCertificate = "Y2FxkYyaeCFbpKB=", DatabaseIdentifier = "DB1" }, _services);

            // These credential tests are called on the concrete controller type; the cast throws
            // if the container resolves another type.
            var credentials = (alsaNia.Shared.Control.Helpers.GatewayValidateCredentialsController)container.Resolve<IGatewayValidateCredentialsController>();
            // CyberSourceLoginDetails takes the certificate before the merchant ID, the reverse of
            // CyberSourceMerchants.Open.
            Assert.True(credentials.TestCyberSourceCredentials(new CyberSourceLoginDetails("Y2FxkYyaeCFbpKB=", "cs-merchant", false, "", "")).Success);
            Assert.False(credentials.TestCyberSourceCredentials(new CyberSourceLoginDetails("b3RoZXI=", "cs-merchant", false, "", "")).Success);

            // The card type string differs per gateway and is passed through as given.
            StoreCardThenAuthorizeSettleAndRefundTheOrder(container, "001");
        }

        [Fact]
        public void EwayChargesTheOrderOnTheStoredCard()
        {
            EwayMerchants.Open("ew-key", "ew-password");
            var container = PaymentDatabase.Container(new Config { Gateway = Gateways.Eway, EwayApiLogin = "ew-key", EwayApiPassword = "ew-password", DatabaseIdentifier = "DB1" }, _services);

            var credentials = (alsaNia.Shared.Control.Helpers.GatewayValidateCredentialsController)container.Resolve<IGatewayValidateCredentialsController>();
            Assert.True(credentials.TestEwayCredentials(new EwayLoginDetails("ew-key", "ew-password", false)).Success);
            Assert.False(credentials.TestEwayCredentials(new EwayLoginDetails("ew-key", "wrong", false)).Success);

            StoreCardThenAuthorizeSettleAndRefundTheOrder(container, "Visa");
        }

        [Fact]
        public void MonerisChargesTheOrderOnTheStoredCard()
        {
            MonerisMerchants.Open("mo-store", "mo-token");
            var container = PaymentDatabase.Container(new Config { Gateway = Gateways.Moneris, MonerisStoreId = "mo-store", MonerisApiKey = "mo-token", DatabaseIdentifier = "DB1" }, _services);

            var credentials = (alsaNia.Shared.Control.Helpers.GatewayValidateCredentialsController)container.Resolve<IGatewayValidateCredentialsController>();
            // MonerisLoginDetails takes the key before the store ID, the reverse of
            // MonerisMerchants.Open.
            Assert.True(credentials.TestMonerisCredentials(new MonerisLoginDetails("mo-token", "mo-store", false, "CA")).Success);
            Assert.False(credentials.TestMonerisCredentials(new MonerisLoginDetails("wrong", "mo-store", false, "CA")).Success);

            StoreCardThenAuthorizeSettleAndRefundTheOrder(container, "V");
        }

        [Theory]
        [InlineData(Gateways.Eway)]
        [InlineData(Gateways.Moneris)]
        public void CardStoredInDemoModeIsLoggedAsATestTransaction(Gateways gatewayType)
        {
            // Both demo merchants are opened so whichever gateway the case selects accepts the
            // card.
            EwayMerchants.Open("EWAY_SANDBOX_API_KEY", "EWAY_SANDBOX_PASSWORD");
            MonerisMerchants.Open("YOUR_MONERIS_DEMO_STORE_ID", "YOUR_MONERIS_DEMO_API_KEY");
            // Demo mode is switched on only for the gateway under test; the other flag stays
            // false.
            var container = PaymentDatabase.Container(new Config { Gateway = gatewayType, EwayDemoMode = gatewayType == Gateways.Eway, MonerisDemoMode = gatewayType == Gateways.Moneris, DatabaseIdentifier = "DB1" }, _services);
            var partners = container.Resolve<IBusinessPartnerController>();

            container.Resolve<IBusinessPartnerCreditCardController>().AddCreditCardToBusinessPartner(new GatewayAddCreditCardRequest(
                partners.GetGatewayBusinessPartnerIdentifier(PaymentDatabase.CardCode), partners.GetUniqueSapBusinessPartnerIdentifier(PaymentDatabase.CardCode),
                PaymentDatabase.CardCode, "John", "Smith", "12", "High Street", string.Empty, "Leeds", "West Yorkshire", "AB1 2CD", "GB",
                "4111111111111111", "Visa", 12, 2030, "123", "EUR", "Company card", "john@example.com"));

            // Storing one card writes exactly one log row; its U_LiveEx must be "N" for a
            // demo-mode gateway.
            var live = Assert.Single(PaymentDatabase.Run("SELECT U_LiveEx FROM [@BOY_E0_LOG]").Rows.Cast<System.Data.DataRow>())[0];
            Assert.Equal("N", live);
        }

        [Fact]
        public void FailedAuthorizationLeavesTheOrdersApprovalAloneWithoutApprovalControl()
        {
            EwayMerchants.Open("ew-key", "ew-password");
            var container = PaymentDatabase.Container(new Config { Gateway = Gateways.Eway, EwayApiLogin = "ew-key", EwayApiPassword = "ew-password", DatabaseIdentifier = "DB1" }, _services);

            // The card reference given was never stored, so authorization is expected to throw
            // this exception.
            Assert.Throws<alsaNia.Shared.Control.AuthorizationGatewayInteractionController.GatewayInteractionException>(() =>
                container.Resolve<IAuthorizationGatewayInteractionController>().DoAuthorization(new AuthorizationRequest(PaymentDatabase.CardCode,
                    "Norm Thompson", PaymentDatabase.OrderEntry, PaymentDatabase.OrderEntry, "17", "unknown-card", "EUR", PaymentDatabase.OrderTotal, 0)));

            // After the failure no approval update may be recorded through the services object.
            Assert.Empty(_services.ApprovalUpdates);
        }

        [Fact]
        public void AuthorizeNetLevel2DataIsReadFromTheInvoiceOrFromThePaymentsInvoices()
        {
            // Invoice 7's NumAtCard has 28 characters; the PO number expected is its first 25,
            // "CUSTOMER-ORDER-2026-00000".
            PaymentDatabase.Run("INSERT INTO OINV (DocEntry, VatSum, VatSumFC, TotalExpns, TotalExpFC, NumAtCard) VALUES (7, 12.50, 0, 4, 0, 'CUSTOMER-ORDER-2026-000007-A')");
            PaymentDatabase.Run("INSERT INTO OINV (DocEntry, VatSum, VatSumFC, TotalExpns, TotalExpFC, NumAtCard) VALUES (8, 10, 6, 3, 0, 'PO-8')");
            PaymentDatabase.Run("INSERT INTO ORCT (DocEntry) VALUES (5)");
            PaymentDatabase.Run("INSERT INTO RCT2 (DocNum, DocEntry, InvType) VALUES (5, 7, '13')");
            PaymentDatabase.Run("INSERT INTO RCT2 (DocNum, DocEntry, InvType) VALUES (5, 8, '13')");
            // Payment 5 links invoices 7 and 8 (type "13") and one line of type "30".
            PaymentDatabase.Run("INSERT INTO RCT2 (DocNum, DocEntry, InvType) VALUES (5, 3, '30')");
            var level2 = PaymentDatabase.Container(new Config { Gateway = Gateways.AuthorizeNet, DataLevel = DataLevels.DataLevel2 }, _services)
                .Resolve<IAuthorizeLevel2DataController>();

            // Tax 12.50 and freight 4 come straight from invoice 7; the assertion below expects it
            // not to count as tax exempt.
            var invoice = level2.GetLevel2Data("13", 7);
            Assert.Equal(12.50m, invoice.TaxAmount);
            Assert.Equal(4m, invoice.FreightAmount);
            Assert.False(invoice.TaxExempt);
            Assert.Equal("CUSTOMER-ORDER-2026-00000", invoice.PoNumber);

            // The payment's invoices add up (the second in its own currency); the journal entry line is
            // no sales document; the last invoice's PO number stands.
            var payment = level2.GetLevel2Data("24", 5);
            // 12.50 from invoice 7 plus the 6 of invoice 8's VatSumFC gives 18.50; freight 4 plus
            // 3 gives 7.
            Assert.Equal(18.50m, payment.TaxAmount);
            Assert.Equal(7m, payment.FreightAmount);
            Assert.Equal("PO-8", payment.PoNumber);
        }

        private void StoreCardThenAuthorizeSettleAndRefundTheOrder(UnityContainer container, string cardType)
        {
            var partners = container.Resolve<IBusinessPartnerController>();
            var customer = partners.GetGatewayBusinessPartnerIdentifier(PaymentDatabase.CardCode);
            var card = container.Resolve<IBusinessPartnerCreditCardController>().AddCreditCardToBusinessPartner(new GatewayAddCreditCardRequest(
                customer, partners.GetUniqueSapBusinessPartnerIdentifier(PaymentDatabase.CardCode), PaymentDatabase.CardCode, "John", "Smith",
                "12", "High Street", string.Empty, "Leeds", "West Yorkshire", "AB1 2CD", "GB", "4111111111111111", cardType, 12, 2030,
                "123", "EUR", "Company card", "john@example.com"));

            // Exactly one stored card row; its transaction reference must equal the reference
            // returned, and only the last four digits are checked.
            var stored = Assert.Single(PaymentDatabase.Run("SELECT U_CardCode, U_TransRef, U_CardNumber FROM [@BOY_E0_CREDITCAEX]").Rows.Cast<System.Data.DataRow>());
            Assert.Equal(card, stored["U_TransRef"]);
            Assert.EndsWith("1111", (string)stored["U_CardNumber"]);
            // The card just stored is expected to become the customer's default card.
            Assert.Equal(card, partners.GetBusinessPartnerInformation(PaymentDatabase.CardCode, false).DefaultCreditCardTransactionReference);

            // Automatic authorization on the order must return an empty result, and then exactly
            // one successful authorization must exist for it.
            Assert.Empty(container.Resolve<IAuthorizationController>().DoAutomaticAuthorizationIfNeededAndEnabled(PaymentDatabase.OrderEntry, "17"));
            var authorization = Assert.Single(container.Resolve<IAuthorizationGatewayInteractionController>()
                .GetSuccessfullAuthorizationsRelatedToDocumentAndBaseDocuments(PaymentDatabase.OrderEntry, "17", false));
            // The full order total is authorized on the stored card.
            Assert.Equal(PaymentDatabase.OrderTotal, authorization.AuthorizedAmount);
            Assert.Equal(card, authorization.CreditCardTransactionReference);

            var gateway = container.Resolve<IGatewayController>();
            // Settlement uses the authorization's current reference and its generated order
            // reference; the gateway's message is shown if it fails.
            var settlement = gateway.SettleAuthorization(new GatewaySettleAuthorizationRequest(card, authorization.CurrentTransactionReference,
                PaymentDatabase.OrderTotal, "EUR", "SO 42", DateTime.Today, PaymentDatabase.OrderEntry, "17", authorization.GeneratedOrderReference));
            Assert.False(settlement.WasResponseAnErrorCode, settlement.ResponseMessage);

            Func<decimal, GatewayRefundTransactionResponse> refund = amount => gateway.RefundSettlementWithOrWithoutTransactionReference(
                new GatewayRefundTransactionRequest(customer, card, settlement.TransactionReference, amount, "SO 42", "EUR", false, false, authorization.GeneratedOrderReference));
            // The 25.50 refund must succeed first, so the next request is measured against what
            // remains.
            Assert.False(refund(25.50m).WasResponseAnErrorCode);
            // Only 100 of the 125.50 settled is left to refund.
            Assert.True(refund(100.01m).WasResponseAnErrorCode);
        }
    }
}
