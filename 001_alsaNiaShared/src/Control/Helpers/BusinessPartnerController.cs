/*
 * Base class for the gateway-specific business partner controllers. It reads partner data from
 * OCRD and the user table @BOY_E0_BPEXT, and writes the credit-card flags and the default card.
 * Subclasses decide how the gateway identifier is kept, using the protected helpers to find, add
 * or update the extended record. GetBusinessPartnerInformation builds a single SQL query for any
 * number of card codes and can follow a consolidation parent. The authorization setup comes from
 * the payment-terms configuration when one exists, and otherwise from the global configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using Elderix.Utilities.Exceptions;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess.QueryProvider;

namespace alsaNia.Shared.Control.Helpers
{
	public abstract class BusinessPartnerController : IBusinessPartnerController
	{
        /// <summary>
        /// The data-access instance is fetched through this controller on every call rather than
        /// cached.
        /// </summary>
        private readonly IDataAccessController _dataAccessController;
        private readonly IConfigurationController _configurationController;
        private readonly AlsaNiaTermsConfigurationController _paymentTermsConfigurationController;

		public abstract void UpdateGatewayBusinessPartnerIdentifier(string cardCode, string identifier);

		public abstract string GetGatewayBusinessPartnerIdentifier(string cardCode);

        public abstract string GetUniqueSapBusinessPartnerIdentifier(string cardCode);

		public BusinessPartnerController(IDataAccessController dataAccessController, IConfigurationController configurationController, AlsaNiaTermsConfigurationController paymentTermsConfigurationController)
		{
            _dataAccessController = dataAccessController;
            _configurationController = configurationController;
            _paymentTermsConfigurationController = paymentTermsConfigurationController;
		}

        /// <summary>
        /// Reads the partner's GroupNum and asks the terms configuration controller for a matching
        /// entry. A non-empty Code on that entry counts as found.
        /// </summary>
        public PaymentTermsConfiguration GetAuthorizationSetup(string cardCode)
        {
            const string paymentTermsQuery = @"SELECT GroupNum FROM OCRD WHERE CardCode = @CardCode";
            var paymentTermsCommand = new SBO.DataAccess.DataLayerCommand(paymentTermsQuery);
            paymentTermsCommand.AddParameter("@CardCode", cardCode);
            var paymentTerms = _dataAccessController.Instance.GetValueAsString(paymentTermsCommand);

            var configuration = _paymentTermsConfigurationController.GetConfiguration(paymentTerms);

            if (!string.IsNullOrEmpty(configuration.Code))
            {
                return configuration;
            }

            var config = _configurationController.GetConfiguration();

            // Fallback built from nine global authorization settings. Code is left at its default
            // here, unlike the terms-specific result.
            return new PaymentTermsConfiguration
                {
                    AuthorizeSalesOrderType = config.AuthorizeSalesOrderType,
                    AuthorizeSalesDeliveryType = config.AuthorizeSalesDeliveryType,
                    AuthorizeSalesDownPaymentInvoiceType = config.AuthorizeSalesDownPaymentInvoiceType,
                    AuthorizeSalesInvoiceType = config.AuthorizeSalesInvoiceType,
                    AuthorizeSalesReserveInvoiceType = config.AuthorizeSalesReserveInvoiceType,
                    AuthorizationMarkupType = config.AuthorizationMarkupType,
                    AuthorizationMarkupValue = config.AuthorizationMarkupValue,
                    AuthorizationMarkupCurrency = config.AuthorizationMarkupCurrency,
                    AllowEditingOfMarkupAtAuthorization = config.AllowEditingOfMarkupAtAuthorization
                };
        }

        /// <summary>
        /// Returns one entry per row read, so unknown card codes are simply missing. The order
        /// follows the reader, not the input list. An empty input returns an empty list without
        /// touching the database.
        /// </summary>
        public List<BusinessPartnerInformation> GetBusinessPartnerInformation(List<string> cardCodes, bool returnConsolidatedIfAny)
        {
            if (cardCodes.Count == 0)
            {
                return new List<BusinessPartnerInformation>();
            }

            var sql = new SqlBuilder();
            // In consolidated mode T1 is the partner whose data is returned. It is the father card
            // when T0 has a non-empty FatherCard with FatherType 'P', and T0 itself otherwise. For
            // example, T0 "C2" with FatherCard "C1" and type 'P' returns C1's code, name, flags,
            // default card and identifier.
            if (returnConsolidatedIfAny)
            {
                sql.AppendFormat("SELECT");
                sql.AppendFormat("T1.CardCode,");
                sql.AppendFormat("T1.CardName,");
                // Unset values become 'N', so UseCreditCard reads as false, while UseCreditCardRaw
                // keeps the stored value untouched.
                sql.AppendFormat("ISNULL(T1.U_{0}, 'N') AS 'UseCreditCard',", "BOY_E0_CCPAY");
                sql.AppendFormat("T1.U_{0} AS 'OneTimeCustomer',", "BOY_E0_OTCC");
                sql.AppendFormat("T1.U_{0} AS 'UseCreditCardRaw',", "BOY_E0_CCPAY");
                sql.AppendFormat("T3.U_{0} AS 'DefaultCreditCard',", "DefaultCard");
                sql.AppendFormat("T3.U_{0} AS 'Identifier'", "Identifier");
                sql.AppendFormat("FROM OCRD T0");
                sql.AppendFormat("LEFT JOIN OCRD T1 ON T1.CardCode = CASE WHEN (ISNULL(T0.FatherCard, '') <> '' AND T0.FatherType = 'P') THEN T0.FatherCard ELSE T0.CardCode END");
                sql.AppendFormat("LEFT JOIN [@{0}] T3 ON T3.U_{1} = CASE WHEN (ISNULL(T0.FatherCard, '') <> '' AND T0.FatherType = 'P') THEN T0.FatherCard ELSE T0.CardCode END", "BOY_E0_BPEXT", "CardCode");
            }
            else
            {
                sql.AppendFormat("SELECT");
                sql.AppendFormat("T0.CardCode,");
                sql.AppendFormat("T0.CardName,");
                sql.AppendFormat("ISNULL(T0.U_{0}, 'N') AS 'UseCreditCard',", "BOY_E0_CCPAY");
                sql.AppendFormat("T0.U_{0} AS 'OneTimeCustomer',", "BOY_E0_OTCC");
                sql.AppendFormat("T0.U_{0} AS 'UseCreditCardRaw',", "BOY_E0_CCPAY");
                sql.AppendFormat("T1.U_{0} AS 'DefaultCreditCard',", "DefaultCard");
                sql.AppendFormat("T1.U_{0} AS 'Identifier'", "Identifier");
                sql.AppendFormat("FROM OCRD T0");
                sql.AppendFormat("LEFT JOIN [@{0}] T1 ON T1.U_{1} = T0.CardCode", "BOY_E0_BPEXT", "CardCode");
            }

            // The filter is always on T0, the requested code, even when consolidated data is
            // returned. A single code is passed as a parameter, while several codes are inlined as
            // quoted literals escaped by PrepareAsSqlValue.
            if (cardCodes.Count == 1)
            {
                sql.AppendFormat("WHERE T0.CardCode = @CardCode");
            }
            else
            {
                sql.AppendFormat("WHERE T0.CardCode IN (" + string.Join(",", cardCodes.Select(x => "'" + StringHelper.PrepareAsSqlValue(x) + "'")) + ")");
            }

            var command = new SBO.DataAccess.DataLayerCommand(sql.ToString());
            // The parameter is added only in the single-code case, matching the WHERE clause built
            // above.
            if (cardCodes.Count == 1)
            {
                command.AddParameter("@CardCode", cardCodes.First());
            }

            // Configuration is read once per call and shared by every row.
            var config = _configurationController.GetConfiguration();
            var gateway = config.Gateway;
            var databaseIdentifier = config.DatabaseIdentifier;

            var result = new List<BusinessPartnerInformation>();
            using (var reader = _dataAccessController.Instance.GetRecords(command))
            {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in reader.Rows)
                {
                    var cardCode = row.GetValueAsString("CardCode");
                    result.Add(new BusinessPartnerInformation(
                                        cardCode,
                                        row.GetValueAsString("CardName"),
                                        row.GetValueAsString("DefaultCreditCard"),
                                        row.GetValueAsBoolean("UseCreditCard"),
                                        row.GetValueAsBoolean("OneTimeCustomer"),
                                        row.GetValueAsString("UseCreditCardRaw"),
                                        GetBusinessPartnerTransactionReference(row, cardCode, gateway, databaseIdentifier)));
                }
            }

            return result;
        }

        /// <summary>
        /// For None the result is empty. For SecureTrading, CyberSource, Eway and Moneris it is
        /// derived, for example database identifier "DB1" and card "C1" give "DB1_C1". For
        /// AuthorizeNet it is the Identifier column of the extended table. Any other gateway
        /// throws. In consolidated mode cardCode is the row's code, which is the father's.
        /// </summary>
        private string GetBusinessPartnerTransactionReference(SBO.DataAccess.IDataLayerReaderRow row, string cardCode, Gateways gateway, string databaseIdentifier)
        {
            var identifier = String.Empty;
            switch (gateway)
            {
                case Gateways.None:
                    identifier = String.Empty;
                    break;
                case Gateways.SecureTrading:
                case Gateways.CyberSource:
                case Gateways.Eway:
                case Gateways.Moneris:
                    identifier = databaseIdentifier + "_" + cardCode;
                    break;
                case Gateways.AuthorizeNet:
                    identifier = row.GetValueAsString("Identifier");
                    break;
                default:
                    throw new MissingCaseInSwitchStatementException(gateway);
            }

            return identifier;
        }

        /// <summary>
        /// Throws NotFoundException when no row comes back for the card code.
        /// </summary>
        public BusinessPartnerInformation GetBusinessPartnerInformation(string cardCode, bool returnConsolidatedIfAny)
        {
            var multipleResult = GetBusinessPartnerInformation(new List<string> { cardCode }, returnConsolidatedIfAny);
            if (multipleResult.Count > 0)
            {
                return multipleResult[0];
            }

            throw new NotFoundException(cardCode, "cardCode");
        }

        /// <summary>
        /// Insert-or-update of DefaultCard on the extended record. The update path writes through
        /// UserTable.UpdateRecord, just as UpdateExistingRecordInExtended does.
        /// </summary>
        public void SetDefaultCreditCard(string cardCode, string defaultCardIdentifier)
        {
            var extended = GetExtendedRecordByCardCode(cardCode);
            if (extended != null)
            {
                extended.DefaultCard = defaultCardIdentifier;
                _dataAccessController.Instance.UserTable.UpdateRecord(extended);
            }
            else
            {
                AddNewRecordToExtended(new BusinessPartnerExtended
                {
                    CardCode = cardCode,
                    DefaultCard = defaultCardIdentifier
                });
            }
        }

        public void UpdateCreditCardAsDefaultPaymentMethod(string cardCode, bool useAsDefault)
        {
            // Only the literals "Y" and "N" are interpolated into the statement, while the card
            // code goes in as a parameter.
            var valueToUse = useAsDefault ? "Y" : "N";
            var query = $"UPDATE OCRD SET U_BOY_E0_CCPAY = '{valueToUse}' WHERE CardCode = @CardCode";
            var command = new SBO.DataAccess.DataLayerCommand(query);
            command.AddParameter("@CardCode", cardCode);
            _dataAccessController.Instance.ExecuteCommand(command);

            // Update other orders associated with this business partner
            if (useAsDefault)
            {
                // Runs only when enabling. It sets U_BOY_E0_CCPAYEX to 'N' on this partner's open
                // documents (DocStatus 'O') in these four tables.
                UpdateUseCreditCardForTable("ORDR", cardCode);
                UpdateUseCreditCardForTable("ODLN", cardCode);
                UpdateUseCreditCardForTable("OINV", cardCode);
                UpdateUseCreditCardForTable("ORIN", cardCode);
            }
        }

        /// <summary>
        /// The table name is interpolated into the SQL, and the callers in this class pass only
        /// fixed names.
        /// </summary>
        private void UpdateUseCreditCardForTable(string table, string cardCode)
        {
            var query = $"UPDATE {table} SET U_BOY_E0_CCPAYEX = 'N' WHERE CardCode = @CardCode AND DocStatus = 'O'";
            var command = new SBO.DataAccess.DataLayerCommand(query);
            command.AddParameter("@CardCode", cardCode);
            _dataAccessController.Instance.ExecuteCommand(command);
        }

	    /// <summary>
	    /// Returns the first extended record with this card code, or null. Callers use null to
	    /// choose between insert and update.
	    /// </summary>
	    protected BusinessPartnerExtended GetExtendedRecordByCardCode(string cardCode)
	    {
	        return _dataAccessController.Instance.ObjectGenerator<BusinessPartnerExtended>().FirstOrDefault(x => x.CardCode == cardCode);
	    }

	    protected void AddNewRecordToExtended(BusinessPartnerExtended toAdd)
	    {
            _dataAccessController.Instance.UserTable.AddRecord(toAdd, SBO.DataAccess.UserTableAddOption.AllowSettingCodeAndNameForNoneAutoGeneratedTable);
	    }

        protected void UpdateExistingRecordInExtended(BusinessPartnerExtended toUpdate)
        {
            _dataAccessController.Instance.UserTable.UpdateRecord(toUpdate);
        }
	}
}
