/*
 * Derives a fifteen-digit pay-in form key from a business partner's code and rebuilds that
 * partner's rows in the BOY_ACCOUNT_BANK user table. UpdateBankInInformation drives the flow in a
 * fixed order. It checks that the code parses as a number, derives the key with a mod-10 check
 * digit and stores it on the balance data. It then deletes the partner's old rows and inserts one
 * row per journal line that the query returns for the run's date ranges. Partners whose code fails
 * the check get a fixed message instead of a key, and their table rows stay untouched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using B1Print.Model;
using Elderix.Utilities;
using SBO.DataAccess;
using SBO.DI;

namespace B1Print.Control
{
    public static class BankInIntegrationController
    {
        /// <summary>
        /// Old rows are deleted before the new lines are inserted, so after a successful run the
        /// table holds only this key's lines for the partner. The key is set on accountBalanceData
        /// before any database work, so it stays set even if the delete or the insert throws later.
        /// </summary>
        public static void UpdateBankInInformation(AccountBalanceData accountBalanceData,
            BusinessPartnerModel bpModel, AccountBalanceRunOptions accountBalanceRunOptions)
        {
            if (IsBpSupportedForPayInForms(bpModel))
            {
                var newPayInFormKey = GeneratePayInFormString(bpModel);

                accountBalanceData.PayInFormKey = newPayInFormKey;

                RemoveOldEntries(bpModel);

                AddNewInvoiceData(GetInvoiceData(bpModel, accountBalanceRunOptions), newPayInFormKey);
            }
            else
            {
                accountBalanceData.PayInFormKey = "<<BP CODES WITH ALPHANUMERIC CHARS CANNOT GENERATE PAY IN FORM KEY>>";
            }
        }

        /// <summary>
        /// Accepts whatever long.TryParse takes with NumberStyles.Number in invariant culture. For
        /// example, "10042" passes and "C10042" fails. The parsed value itself is discarded.
        /// </summary>
        private static bool IsBpSupportedForPayInForms(BusinessPartnerModel bpModel)
        {
            long r;

            return long.TryParse(bpModel.BpCode, NumberStyles.Number, CultureInfo.InvariantCulture, out r);
        }

        private static IEnumerable<InvoiceLine> GetInvoiceData(BusinessPartnerModel bpModel, AccountBalanceRunOptions accountBalanceRunOptions)
        {
            var invoiceLines = new List<InvoiceLine>();

            var sp = new SqlBuilder();

            sp.AppendFormat(@"SELECT 
MAX(T0.TransType) AS TransType, 
MAX(T0.BaseRef) AS BaseRef,
0 AS Debit, 
MAX(T0.BalDueCred) + SUM(T1.ReconSum) AS Credit
FROM JDT1 T0  
JOIN ITR1 T1 ON T1.TransId = T0.TransId AND T1.TransRowId = T0.Line_ID  
JOIN OITR T2 ON T2.ReconNum = T1.ReconNum   
JOIN OCRD T4 ON T4.CardCode = T0.ShortName    
WHERE 1=1
AND T0.RefDate BETWEEN @from AND @to
AND T0.DueDate BETWEEN @fromDue AND @toDue
AND T0.TaxDate BETWEEN @fromDoc AND @toDoc
AND T4.CardCode = @cardCode 
AND T2.ReconDate > @to 
AND T1.IsCredit = 'C'
GROUP BY T0.TransId, T0.Line_ID, T0.BPLName 
HAVING MAX(T0.BalFcCred) <>- SUM(T1.ReconSumFC) OR MAX(T0.BalDueCred) <>- SUM(T1.ReconSum)   
UNION ALL 
SELECT 
MAX(T0.TransType), 
MAX(T0.BaseRef), 
MAX(T0.BalDueDeb) + SUM(T1.ReconSum),
0
FROM dbo.JDT1 T0  
JOIN dbo.ITR1 T1 ON T1.TransId = T0.TransId  AND  T1.TransRowId = T0.Line_ID   
JOIN dbo.OITR T2 ON T2.ReconNum = T1.ReconNum   
JOIN dbo.OCRD T4 ON T4.CardCode = T0.ShortName    
WHERE 1=1
AND T0.RefDate BETWEEN @from AND @to
AND T0.DueDate BETWEEN @fromDue AND @toDue
AND T0.TaxDate BETWEEN @fromDoc AND @toDoc
AND T4.Balance <> 0  
AND T4.CardCode = @CardCode 
AND T2.ReconDate > @to
AND T1.IsCredit = 'D'  
GROUP BY T0.TransId, T0.Line_ID, T0.BPLName 
HAVING MAX(T0.BalFcDeb) <>- SUM(T1.ReconSumFC) OR  MAX(T0.BalDueDeb) <>- SUM(T1.ReconSum)
UNION ALL 
SELECT 
MAX(T0.TransType), 
MAX(T0.BaseRef),
MAX(T0.BalDueDeb), 
MAX(T0.BalDueCred)
FROM  dbo.JDT1 T0  
JOIN dbo.OJDT T1  ON  T1.TransId = T0.TransId   
JOIN dbo.OCRD T2  ON  T2.CardCode = T0.ShortName    
WHERE 1=1
AND T0.RefDate BETWEEN @from AND @to
AND T0.DueDate BETWEEN @fromDue AND @toDue
AND T0.TaxDate BETWEEN @fromDoc AND @toDoc
AND  T2.CardCode = @CardCode  
AND  (T0.BalDueCred <> T0.BalDueDeb  OR  T0.BalFcCred <> T0.BalFcDeb ) AND   
NOT EXISTS
(
     SELECT 
     U0.TransId, 
     U0.TransRowId 
     FROM  dbo.ITR1 U0  
     JOIN dbo.OITR U1  ON  U1.ReconNum = U0.ReconNum  
     WHERE T0.TransId = U0.TransId  AND  T0.Line_ID = U0.TransRowId  AND  U1.ReconDate > @to
     GROUP BY U0.TransId, U0.TransRowId
)   
GROUP BY T0.TransId, T0.Line_ID, T0.BPLName");

            var dc = new DataLayerCommand(sp.ToString());

            dc.AddParameter("@from", accountBalanceRunOptions.PostingFromDate, DateTimeParameterOptions.DateOnly);
            dc.AddParameter("@to", accountBalanceRunOptions.PostingToDate, DateTimeParameterOptions.DateOnly);
            dc.AddParameter("@fromDue", accountBalanceRunOptions.DueFromDate, DateTimeParameterOptions.DateOnly);
            dc.AddParameter("@toDue", accountBalanceRunOptions.DueToDate, DateTimeParameterOptions.DateOnly);
            dc.AddParameter("@fromDoc", accountBalanceRunOptions.DocFromDate, DateTimeParameterOptions.DateOnly);
            dc.AddParameter("@toDoc", accountBalanceRunOptions.DocToDate, DateTimeParameterOptions.DateOnly);
            dc.AddParameter("@CardCode", bpModel.BpCode.PrepareAsSqlValue());

            using (var rw = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dc))
            {
                foreach (var row in rw.Rows)
                {
                    // Amounts are kept as invariant-culture strings, so 1234.5 becomes "1234.5"
                    // whatever the user's locale is. That string is the form in which they are
                    // written to the user table.
                    var docNum = row.GetValueAsInteger("Baseref");
                    var docType = row.GetValueAsInteger("TransType");
                    var credit = row.GetValueAsDouble("Credit");
                    var debit = row.GetValueAsDouble("Debit");

                    invoiceLines.Add(new InvoiceLine(docNum, docType, bpModel.BpCode, debit.ToString(CultureInfo.InvariantCulture), credit.ToString(CultureInfo.InvariantCulture)));
                }
            }
            return invoiceLines;
        }
        

        /// <summary>
        /// Immutable carrier for one query row, passed from GetInvoiceData to AddNewInvoiceData.
        /// </summary>
        private class InvoiceLine
        {
            public int DocNum { get; private set; }
            public int DocType { get; private set; }
            public string CardCode { get; private set; }
            public string Debit { get; private set; }
            public string Credit { get; private set; }

            public InvoiceLine(int docNum, int docType, string cardCode, string debit, string credit)
            {
                DocNum = docNum;
                DocType = docType;
                CardCode = cardCode;
                Debit = debit;
                Credit = credit;
            }
        }

        /// <summary>
        /// A single B1UserTable instance is reused: its six fields are overwritten for each line,
        /// and AddWithAutoCode(true) adds one record per line. An empty sequence adds nothing.
        /// U_BOY_CUS receives the card code that RemoveOldEntries matches on.
        /// </summary>
        private static void AddNewInvoiceData(IEnumerable<InvoiceLine> invoiceData, string payInFormKey)
        {
            var returnUserTable = new B1UserTable("BOY_ACCOUNT_BANK");

            foreach (var invoiceLine in invoiceData)
            {
                returnUserTable["U_BOY_FIK"].ValueAsString = payInFormKey;
                returnUserTable["U_BOY_BINR"].ValueAsInteger = invoiceLine.DocNum;
                returnUserTable["U_BOY_BITY"].ValueAsInteger = invoiceLine.DocType;
                returnUserTable["U_BOY_CUS"].ValueAsString = invoiceLine.CardCode;
                returnUserTable["U_BOY_DEB"].ValueAsString = invoiceLine.Debit;
                returnUserTable["U_BOY_CRE"].ValueAsString = invoiceLine.Credit;

                returnUserTable.AddWithAutoCode(true);
            }
        }

        /// <summary>
        /// Deletes every BOY_ACCOUNT_BANK row whose U_BOY_CUS equals the partner code, whatever key
        /// it was stored with.
        /// </summary>
        private static void RemoveOldEntries(BusinessPartnerModel bp)
        {
            const string deletePayInUserTableForBpCodeSql = "DELETE FROM [@BOY_ACCOUNT_BANK] WHERE U_BOY_CUS = N'{0}'";

            DataLayer.ExecuteCommand(string.Format(deletePayInUserTableForBpCodeSql, bp.BpCode.PrepareAsSqlValue()));
        }

        /// <summary>
        /// Pads the code on the right with zeros to fourteen characters and weights the digits
        /// 1,2,1,2,… from the left. Any two-digit product is replaced by its digit sum, and the
        /// digit that lifts the total to a multiple of ten is appended. Example: "123" becomes
        /// "12300000000000"; the products 1, 4 and 3 plus zeros sum to 8, rest 8, check digit 2,
        /// giving "123000000000002".
        /// </summary>
        private static string GeneratePayInFormString(BusinessPartnerModel bp)
        {
            try
            {
                var sBasis = bp.BpCode;

                // A code of fifteen or more characters is not used: it becomes fourteen zeros,
                // which gives the key "000000000000000". A fourteen-character code is kept as is,
                // because the loop starts past fourteen.
                if (sBasis.Length < 15)
                {
                    for (var iPadding = sBasis.Length + 1; iPadding <= 14; iPadding++)
                    {
                        sBasis += "0";
                    }
                }
                else
                {
                    sBasis = "00000000000000";
                }

                var aryString = sBasis.ToCharArray();
                var aryM = new[] {1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2};
                var aryProd = new int[14];

                var nSum = 0;
                for (var i = 0; i < aryString.Length; i++)
                {
                    // A character that is not a digit makes Convert.ToInt32 throw, and the catch
                    // below rethrows it wrapped.
                    var nProduct = Convert.ToInt32(aryString[i].ToString()) * aryM[i];

                    // Only weight 2 can push a product past 9; the largest case, 9*2 = 18, becomes
                    // 1+8 = 9.
                    if (nProduct > 9)
                    {
                        var nTo1 = Convert.ToInt32(nProduct.ToString().Substring(0, 1));
                        var nTo2 = Convert.ToInt32(nProduct.ToString().Substring(1, 1));

                        nProduct = nTo1 + nTo2;
                    }

                    aryProd[i] = nProduct;

                    nSum += aryProd[i];
                }

                var nRest = nSum % 10;
                int nZiff;

                // A sum already divisible by ten gets check digit 0 rather than 10, which keeps
                // the key at fifteen characters.
                if (nRest == 0)
                {
                    nZiff = 0;
                }
                else
                {
                    nZiff = 10 - nRest;
                }

                sBasis = sBasis + nZiff;

                return sBasis;
            }
            catch (Exception ex)
            {
                throw new Exception("Could not generate PayIfFormCode", ex);
            }
        }
    }
}
