/*
 * Stores and queries gateway interaction lines, which are authorization records, and reads the
 * document header data used when authorizing a document. Expiry is the line's authorization date
 * plus a per-gateway day count from configuration. The list methods reuse
 * IsGatewayAuthorizationExpired to pick out stale authorizations. Reads go through the data access
 * object generator for GatewayInteractionLine, and filter lists become parameterized OR clauses.
 * The document lookup builds its own SQL joined to business partner records, while save and update
 * pass lines to the user table layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using Elderix.Utilities.Exceptions;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess;
using SBO.ID;

namespace alsaNia.Shared.Control
{
    public class AuthorizationGatewayInteractionRepositoryController
        : IAuthorizationGatewayInteractionRepositoryController
    {
        /// <summary>
        /// Read on every expiry calculation to get the per-gateway reauthorization day counts.
        /// </summary>
        private readonly IConfigurationController _configurationController;
        private readonly IDataAccessController _dataAccess;

        public AuthorizationGatewayInteractionRepositoryController(IDataAccessController dataAccess,
            IConfigurationController configurationController)
        {
            _dataAccess = dataAccess;
            _configurationController = configurationController;
        }

        public bool IsGatewayAuthorizationExpired(GatewayInteractionLine line)
        {
            // A line recorded with a transaction error never counts as expired, whatever its date.
            // Otherwise the expiry must fall strictly before today, so a line expiring today is
            // still valid. A Gateways.None line without an error gets DateTime.MinValue and so
            // always counts as expired.
            return (!line.WasErrorDuringTransaction) && GetAuthorizationExpiryDate(line) < DateTime.Today;
        }

        public DateTime GetAuthorizationExpiryDate(GatewayInteractionLine line)
        {
            var configuration = _configurationController.GetConfiguration();
            // Each gateway uses its configured day count, and a count of zero falls back to a
            // default: 30 days for AuthorizeNet and 7 for the others. For example, an AuthorizeNet
            // line authorized on day D with no configured count expires on day D+30.
            switch (line.Gateway)
            {
                case Gateways.None:
                    return DateTime.MinValue;
                case Gateways.SecureTrading:
                    if (configuration.SecureTradingReauthorizationDays == 0)
                    {
                        return line.AuthorizationDate.AddDays(7);
                    }
                    return line.AuthorizationDate.AddDays(configuration.SecureTradingReauthorizationDays);
                case Gateways.AuthorizeNet:
                    if (configuration.AuthorizeNetReauthorizationDays == 0)
                    {
                        return line.AuthorizationDate.AddDays(30);
                    }
                    return line.AuthorizationDate.AddDays(configuration.AuthorizeNetReauthorizationDays);
                case Gateways.CyberSource:
                    if (configuration.CyberSourceReauthorizationDays == 0)
                    {
                        return line.AuthorizationDate.AddDays(7);
                    }
                    return line.AuthorizationDate.AddDays(configuration.CyberSourceReauthorizationDays);
                case Gateways.Eway:
                    if (configuration.EwayReauthDays == 0)
                    {
                        return line.AuthorizationDate.AddDays(7);
                    }
                    return line.AuthorizationDate.AddDays(configuration.EwayReauthDays);
                case Gateways.Moneris:
                    if (configuration.MonerisReauthDays == 0)
                    {
                        return line.AuthorizationDate.AddDays(7);
                    }
                    return line.AuthorizationDate.AddDays(configuration.MonerisReauthDays);
                default:
                    // Any gateway value not listed here throws, so a new gateway needs its own
                    // case before its lines can be checked.
                    throw new MissingCaseInSwitchStatementException(line.Gateway);
            }
        }


        public List<GatewayInteractionLine> GetAuthorizations()
        {
            // Returns every line, including those that recorded an error.
            return _dataAccess.Instance.ObjectGenerator<GatewayInteractionLine>().GetRecords();
        }

        public List<GatewayInteractionLine> GetAllSuccessfullAuthorizations()
        {
            var gatewayInteractionLines = _dataAccess.Instance.ObjectGenerator<GatewayInteractionLine>().GetRecords();
            // Only the error flag is checked here. The filtered overload also drops lines whose
            // status is Error.
            return gatewayInteractionLines.Where(x => !x.WasErrorDuringTransaction).ToList();
        }

        public List<GatewayInteractionLine> GetAllExpiredAuthorizations(string objectType)
        {
            // Narrows by object type and by a status of Authorized or AuthorizationExpired. Lines
            // already marked expired stay in, so they are reported again while their date is past.
            var lines =
                _dataAccess.Instance.ObjectGenerator<GatewayInteractionLine>()
                    .Where(
                        x =>
                            (x.ObjectType == objectType) &&
                            ((x.GatewayStatus == SettleStages.Authorized) ||
                             (x.GatewayStatus == SettleStages.AuthorizationExpired))).ToList();

            // The date test runs on the materialized list and calls GetAuthorizationExpiryDate for
            // each line.
            return lines.Where(IsGatewayAuthorizationExpired).ToList();
        }

        public GatewayInteractionLine GetInteractionLineFromCode(string code)
        {
            var lines = _dataAccess.Instance.ObjectGenerator<GatewayInteractionLine>().Where(x => x.Code == code).ToList();
            // First throws InvalidOperationException when no line has this code, so callers must
            // pass an existing code.
            return lines.First();
        }

        public GatewayInteractionLine GetExistingFromAuthorizationTransactionReference(
            string authorizationTransactionReference)
        {
            var lines =
                _dataAccess.Instance.ObjectGenerator<GatewayInteractionLine>()
                    .Where(x => x.AuthorizeTransactionReference == authorizationTransactionReference)
                    .ToList();
            // Returns null when no line carries this reference, so callers can test whether an
            // authorization already exists.
            return lines.FirstOrDefault();
        }


        public List<GatewayInteractionLine> GetAllSuccessfullAuthorizations(List<DocumentsToFindAdditionalDataFor> filter)
        {
            var builder = new SqlBuilder();
            // The always-false seed lets each filter entry be appended as an OR clause. With an
            // empty filter the query matches no rows and the result is empty. Two entries produce
            // WHERE 1=2 OR (U_DocEntry = @DocEntry0 AND U_ObjectType = @ObjectType0) OR
            // (U_DocEntry = @DocEntry1 AND U_ObjectType = @ObjectType1). A null filter throws at
            // filter.Count.
            builder.AppendFormat("WHERE 1=2");
            var parameters = new List<IDataLayerCommandParameter> { DataLayerCommandParameter.CreateParameter("@Dummy", 1) };
            if (filter.Count > 0)
            {
                var index = 0;
                foreach (var documentsToFindAdditionalDataFor in filter)
                {
                    // The running index gives each DocEntry and ObjectType pair its own parameter
                    // names, so the values of different entries never collide.
                    builder.AppendFormat(
                        $"OR (U_DocEntry = @DocEntry{index} AND U_ObjectType = @ObjectType{index})");
                    parameters.Add(DataLayerCommandParameter.CreateParameter($"@DocEntry{index}", documentsToFindAdditionalDataFor.DocEntry));
                    parameters.Add(DataLayerCommandParameter.CreateParameter($"@ObjectType{index}", documentsToFindAdditionalDataFor.ObjectType));
                    index++;
                }
            }

            var schema = _dataAccess.Instance.ObjectGenerator<GatewayInteractionLine>().GetRecords(builder.ToString(),
                parameters);
            // Drops both lines flagged with a transaction error and lines whose status is Error.
            var gatewayInteractionLines =
                schema.Where(x => !x.WasErrorDuringTransaction && x.GatewayStatus != SettleStages.Error)
                    .ToList();
            return gatewayInteractionLines;
        }

        public List<GatewayInteractionLine> GetAllAuthorizationsIncludingErrors(
            List<DocumentsToFindAdditionalDataFor> filter)
        {
            var builder = new SqlBuilder();
            // Uses the same WHERE construction as the successful-only overload, so a change to one
            // should be made to both.
            builder.AppendFormat("WHERE 1=2");
            var parameters = new List<IDataLayerCommandParameter> { DataLayerCommandParameter.CreateParameter("@Dummy", 1) };
            if (filter.Count > 0)
            {
                var index = 0;
                foreach (var documentsToFindAdditionalDataFor in filter)
                {
                    builder.AppendFormat(
                        $"OR (U_DocEntry = @DocEntry{index} AND U_ObjectType = @ObjectType{index})");
                    parameters.Add(DataLayerCommandParameter.CreateParameter($"@DocEntry{index}", documentsToFindAdditionalDataFor.DocEntry));
                    parameters.Add(DataLayerCommandParameter.CreateParameter($"@ObjectType{index}", documentsToFindAdditionalDataFor.ObjectType));
                    index++;
                }
            }

            var schema = _dataAccess.Instance.ObjectGenerator<GatewayInteractionLine>().GetRecords(builder.ToString(),
                parameters);

            // Filters on neither the error flag nor the status, so failed attempts are returned
            // too.
            return schema.ToList();
        }


        public AuthorizationData GetAuthorizationDataFromDocument(int docEntry, string objType)
        {
            var sboTable = string.Empty;
            // Maps the object type to its header table. Each of the seven listed types maps to a
            // table of the same name.
            switch (objType)
            {
                case ObjectsTypes.OQUT:
                    sboTable = "OQUT";
                    break;
                case ObjectsTypes.ORDR:
                    sboTable = "ORDR";
                    break;
                case ObjectsTypes.ODLN:
                    sboTable = "ODLN";
                    break;
                case ObjectsTypes.ORDN:
                    sboTable = "ORDN";
                    break;
                case ObjectsTypes.ODPI:
                    sboTable = "ODPI";
                    break;
                case ObjectsTypes.OINV:
                    sboTable = "OINV";
                    break;
                case ObjectsTypes.ORIN:
                    sboTable = "ORIN";
                    break;
            }
            AuthorizationData ret;
            var builder = new SqlBuilder();
            builder.AppendFormat("SELECT ");
            builder.AppendFormat("T0.DocNum, ");
            builder.AppendFormat("T0.DocStatus, ");
            builder.AppendFormat("T0.CardCode, ");
            builder.AppendFormat("T0.CardName, ");
            builder.AppendFormat("T0.FatherType, ");
            builder.AppendFormat("T0.DocCur AS 'DocCur',");
            // The open amount uses the foreign-currency fields when the document has a nonzero
            // foreign total, and the local fields otherwise. For example, DocTotalFC 0, DocTotal
            // 100 and PaidToDate 40 give 60.
            builder.AppendFormat("CASE WHEN T0.DocTotalFC <> 0 THEN T0.DocTotalFC-T0.PaidFC ELSE T0.DocTotal-T0.PaidToDate END AS 'OpenDocTotal',");
            builder.AppendFormat("T1.FatherCard AS 'ConsolidatedCardCode',");
            builder.AppendFormat("T2.CardName AS 'ConsolidatedCardName',");
            builder.AppendFormat("T0.U_BOY_E0_CCPAYEX AS 'DocumentUseCreditCardAsPayment',");
            // A null or empty partner flag is reported as 'N'.
            builder.AppendFormat("CASE WHEN ISNULL(T1.U_BOY_E0_CCPAY,'') = '' THEN 'N' ELSE T1.U_BOY_E0_CCPAY END AS 'BusinessPartnerUseCreditCardAsPayment'");

            builder.AppendFormat($"FROM [{sboTable}] T0");
            // T1 is the document's business partner and T2 is that partner's father card, which
            // supplies the consolidated name. Both are left joins, so a document without them
            // still returns a row.
            builder.AppendFormat("LEFT JOIN [OCRD] T1 ON T1.CardCode = T0.CardCode");
            builder.AppendFormat("LEFT JOIN [OCRD] T2 ON T2.CardCode = T1.FatherCard");
            builder.AppendFormat("WHERE T0.DocEntry = @docEntry");
            var command = new DataLayerCommand(builder.ToString());
            command.AddParameter("@docEntry", docEntry);
            // The record is disposed after its values are copied. The argument order must match
            // the AuthorizationData constructor.
            using (var record = _dataAccess.Instance.GetRecord(command))
            {
                ret = new AuthorizationData(
                    record.GetValueAsInteger("DocNum"),
                    record.GetValueAsString("CardCode"),
            record.GetValueAsString("CardName"),
            record.GetValueAsString("DocCur"),
                    record.GetValueAsDecimal(
                        "OpenDocTotal"),
                    record.GetValueAsString("ConsolidatedCardCode"),
            record.GetValueAsString("ConsolidatedCardName"),
            record.GetValueAsString("DocumentUseCreditCardAsPayment"),
            record.GetValueAsString("BusinessPartnerUseCreditCardAsPayment"),
            record.GetValueAsString("FatherType"), record.GetValueAsString("DocStatus"));
            }

            return ret;
        }




        public void SaveGatewayInteractionLine(GatewayInteractionLine gatewayInteractionLine)
        {
            // Inserts a new user-table record. A line that already exists goes through
            // UpdateGatewayInteractionLine instead.
            _dataAccess.Instance.UserTable.AddRecord(gatewayInteractionLine);
        }
        public void UpdateGatewayInteractionLine(GatewayInteractionLine gatewayInteractionLine)
        {
            _dataAccess.Instance.UserTable.UpdateRecord(gatewayInteractionLine);
        }
    }
}
