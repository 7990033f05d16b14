/*
 * Defines string codes that identify kinds of business objects, and translates UI form type codes
 * and database table names into those codes. Each code is a const string, so callers compare codes
 * by case-sensitive ordinal equality and the values are compiled into any assembly that uses them.
 * GetFromFormType and GetFromTable are separate lookups that return a code, or null when the input
 * has no entry. IsSalesDocument and IsPurchaseDocument test a code against fixed sets,
 * IsSalesOrPurchaseDocument combines the two, and GetAsBoFormObjectEnum turns a code into the
 * SAPbouiCOM form object enum by parsing it as an integer. No state is shared, so the methods can
 * be called in any order.
 */
using System;
using System.Runtime.CompilerServices;

namespace SBO.ID
{
    /// <summary>
    /// Holds no instance data: its members are constants, static methods and nested types, all
    /// reached through the type name. Because the members are const, changing a value only reaches
    /// other assemblies once they are recompiled.
    /// </summary>
    public struct ObjectType
    {
        /// <summary>
        /// Negative codes such as this one parse to negative integers in GetAsBoFormObjectEnum.
        /// </summary>
        public const string OpeningBalance = "-2";

        public const string ClosingBalance = "-3";

        /// <summary>
        /// The lookup methods return null for unknown input, not this "-1" code, so callers that
        /// want None must convert the null themselves.
        /// </summary>
        public const string None = "-1";

        public const string UserDefinedObject = "0";

        public const string GlAccounts = "1";

        public const string BusinessPartner = "2";

        public const string Items = "4";

        public const string SalesEmployee = "53";

        public const string TransactionTemplates = "55";

        public const string JournalEntry = "30";

        /// <summary>
        /// Shares "62" with DistributionRules, so a code of "62" alone cannot tell the two apart.
        /// </summary>
        public const string LoadingFactors = "62";

        public const string RecurringTransactions = "34";

        public const string ProductTree = "66";

        public const string CheckForPayment = "57";

        public const string PaymentTermsTypes = "40";

        public const string Deposit = "25";

        public const string PreDatedDeposit = "76";

        public const string Warehouse = "64";

        public const string ImportFile = "69";

        public const string BudgetSystem = "78";

        public const string SalesTaxCodes = "128";

        public const string RunExternalApplications = "86";

        public const string DueDates = "71";

        public const string UserDefaults = "93";

        public const string FinancePeriod = "111";

        /// <summary>
        /// Same value as Opportunity, "97". The attribute only marks uses of this name at compile
        /// time; comparisons against either name behave the same.
        /// </summary>
        [System.Obsolete("SalesOpportunity is Obsolete use Opportunity")]
        public const string SalesOpportunity = "97";

        public const string Opportunity = "97";

        public const string ConfirmationLevel = "120";

        public const string ConfirmationTemplates = "121";

        public const string ConfirmationDocuments = "122";

        public const string Drafts = "112";

        public const string GoodsIssue = "60";

        public const string GoodsReceipt = "59";

        public const string ProjectCodes = "63";

        /// <summary>
        /// ContactWithCustAndVend and Activities both hold "33", which is also what both lookups
        /// return for activities.
        /// </summary>
        public const string ContactWithCustAndVend = "33";

        public const string Activities = "33";

        public const string JournalVoucher = "28";

        public const string ProfitCenter = "61";

        public const string DistributionRules = "62";

        /// <summary>
        /// OutgoingPayment and VendorPayment share "46", and Receipt and IncomingPayment below
        /// share "24".
        /// </summary>
        public const string OutgoingPayment = "46";

        public const string VendorPayment = "46";

        public const string Receipt = "24";

        public const string IncomingPayment = "24";

        public const string Quotation = "23";

        public const string Order = "17";

        public const string DeliveryNotes = "15";

        public const string DeliveryNoteReturns = "16";

        public const string Invoice = "13";

        /// <summary>
        /// CreditMemo and InvoiceCreditMemo both hold "14", the same as Sales.CreditMemo.
        /// </summary>
        public const string CreditMemo = "14";

        public const string InvoiceCreditMemo = "14";

        /// <summary>
        /// At nine digits this code is longer than most, but it is still below Int32.MaxValue
        /// (2,147,483,647), so GetAsBoFormObjectEnum can parse it. The same holds for the ten-digit
        /// codes further down, such as "1320000012" and "1470000065".
        /// </summary>
        public const string PurchaseQuotation = "540000006";

        public const string PurchaseOrder = "22";

        public const string GoodsReceiptPo = "20";

        public const string GoodsReturns = "21";

        public const string PurchaseInvoice = "18";

        /// <summary>
        /// PurchaseInvoiceCreditMemo and PurchaseCreditMemo both hold "19", so switching to the
        /// newer name does not change any comparison.
        /// </summary>
        [System.Obsolete]
        public const string PurchaseInvoiceCreditMemo = "19";

        public const string PurchaseCreditMemo = "19";

        public const string CorrectionInvoice = "132";

        public const string StockTransfers = "67";

        public const string WorkInstructions = "68";

        public const string AlertsTemplate = "80";

        public const string SpecialPricesForGroups = "85";

        public const string CustomerVendorCatalogNumber = "73";

        public const string SpecialPrices = "7";

        public const string SerialNumbersForItems = "94";

        public const string ItemBatchNumber = "106";

        public const string UserValidValues = "110";

        public const string UserDisplayCategories = "114";

        public const string AddressFormats = "113";

        public const string Indicator = "138";

        public const string CashDiscount = "133";

        public const string DeliveryTypes = "49";

        public const string VatGroup = "5";

        public const string VatIndicator = "135";

        public const string GoodsShipment = "139";

        public const string Expensesdefinition = "125";

        public const string CreditCards = "36";

        public const string CentralBankIndicator = "161";

        public const string BpBankAccount = "187";

        public const string DiscountCodes = "3";

        public const string PaymentBlock = "159";

        public const string AgentPerson = "177";

        public const string PeriodIndicator = "184";

        public const string HolidaysTable = "186";

        public const string Employee = "171";

        public const string PredefinedText = "215";

        public const string Territory = "200";

        public const string User = "12";

        public const string ProductionOrder = "202";

        public const string BillOfExchange = "181";

        public const string BillOfExchangeTransaction = "182";

        public const string AdressFormat = "131";

        public const string AccountsegmentationCode = "143";

        public const string FileFormat = "183";

        public const string StockRevaluation = "162";

        public const string PickList = "156";

        public const string DunningTerms = "196";

        public const string ServiceContract = "190";

        public const string ContractTemplate = "170";

        /// <summary>
        /// InstallBase and CustomerEquipmentCard share "176", the value both lookups return for
        /// installed items.
        /// </summary>
        [Obsolete("XY 06-11-2015: Use CustomerEquipmentCard instead")]
        public const string InstallBase = "176";

        public const string CustomerEquipmentCard = "176";

        public const string ServiceCall = "191";

        public const string ServiceCallSolution = "189";

        public const string ItemGroups = "52";

        public const string PackageType = "206";

        public const string SalesForecast = "198";

        public const string PaymentMethod = "147";

        public const string WithHoldingTax = "178";

        public const string Campaign = "1320000012";

        public const string BinLocation = "10000206";

        public const string SerialNumbers = "10000045";

        public const string StockTransferRequest = "1250000001";

        // Names some parts use for codes listed above.
        public const string SalesQuotation = Quotation;
        /// <summary>
        /// Each alias below is a const that takes the value of the constant it names, so it always
        /// equals that constant. For example, SalesOrder is "17".
        /// </summary>
        public const string SalesOrder = Order;
        public const string Delivery = DeliveryNotes;
        public const string Return = DeliveryNoteReturns;
        /// <summary>
        /// Takes its value from the nested Sales type, "203", because no top-level constant holds
        /// that code.
        /// </summary>
        public const string Downpayment = Sales.DownPayment;
        public const string PurchaseDelivery = GoodsReceiptPo;
        public const string PurchaseReturn = GoodsReturns;
        /// <summary>
        /// Takes "204" from Purchase.DownPayment; this is the same value GetFromTable returns for
        /// "ODPO".
        /// </summary>
        public const string ApDownPayment = Purchase.DownPayment;
        /// <summary>
        /// Resolves to "19", the same as PurchaseCreditMemo, because it names the obsolete constant
        /// with that value.
        /// </summary>
        public const string PurchaseCreditNote = PurchaseInvoiceCreditMemo;
        public const string InventoryTransfer = StockTransfers;
        /// <summary>
        /// Resolves to "1250000001", which GetFromTable returns for "OWTQ".
        /// </summary>
        public const string InventoryTransferRequest = StockTransferRequest;
        public const string BillOfMaterials = ProductTree;

        public const string Resources = "290";

        public const string InventoryCounting = "1470000065";

        public const string InventoryPosting = "10000071";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFromFormType(string formType)
        {
            // A string switch matches by exact, case-sensitive value. A null or unlisted form type
            // matches no case and falls through to the null return. For example, "720" returns
            // "60" and "1250000940" returns "1250000001".
            switch (formType)
            {
                // The literal "14" equals CreditMemo and Sales.CreditMemo.
                case "179":
                    {
                        //AR Credit Memo
                        return "14";
                    }
                case "720":
                    {
                        //Goods Issue
                        return GoodsIssue;
                    }
                case "721":
                    {
                        //Goods Receipt
                        return GoodsReceipt;
                    }
                case "940":
                    {
                        //Stock Transfer
                        return StockTransfers;
                    }
                case "1250000940":
                    {
                        //Stock Transfer Request
                        return StockTransferRequest;
                    }
                // "203" equals Sales.DownPayment, the code that IsSalesDocument accepts.
                case "65300":
                    {
                        //A/R Downpayment invoice
                        return "203";
                    }
                // Both "60091" and the "60090" case below map to Invoice, "13".
                case "60091":
                    {
                        //Copy to
                        return Invoice;
                    }
                case "65211":
                    {
                        return ProductionOrder;
                    }
                case "426":
                    {
                        //Pay vendor
                        return "46";
                    }
                case "651":
                    {
                        // Activity
                        return "33";
                    }
                case "320":
                    {
                        //Sales Opportunity
                        return "97";
                    }
                // This label uses the constant BillOfExchange, so the case fires for the form type
                // string "181" and returns "19". A case label is chosen by its value only, which
                // also holds for the labels below built from CashDiscount ("133"), GoodsShipment
                // ("139"), AccountsegmentationCode ("143") and SpecialPricesForGroups ("85"). A
                // new case whose string equals any existing label is a compile error.
                case BillOfExchange:
                    {
                        //AP Credit Memo
                        return "19";
                    }
                // Matches the form type "182", the value of BillOfExchangeTransaction, and returns
                // "21".
                case BillOfExchangeTransaction:
                    {
                        //Returns
                        return GoodsReturns;
                    }
                case "60090":
                    {
                        //Copy to
                        return Invoice;
                    }
                // "1470000113" equals Purchase.Request, so the result counts as a purchase
                // document.
                case "1470000200":
                    {
                        return "1470000113";
                    }
                case "134":
                    {
                        //Business Partner
                        return "2";
                    }
                case "150":
                    {
                        //Items
                        return "4";
                    }
                case "149":
                    {
                        //Marketing Document
                        return Quotation;
                    }
                case CashDiscount:
                    {
                        //Marketing Document
                        return Invoice;
                    }
                case GoodsShipment:
                    {
                        //Marketing Document
                        return Order;
                    }
                case "141":
                    {
                        //Marketing Document
                        return PurchaseInvoice;
                    }
                case "60092":
                    {
                        return PurchaseInvoice;
                    }
                case AccountsegmentationCode:
                    {
                        //Marketing Document
                        return GoodsReceiptPo;
                    }
                case "142":
                    {
                        //Marketing Document
                        return PurchaseOrder;
                    }
                case "540000988":
                    {
                        //Marketing Document
                        return PurchaseQuotation;
                    }
                case "180":
                    {
                        //Marketing Document
                        return DeliveryNoteReturns;
                    }
                case "140":
                    {
                        //Marketing Document
                        return DeliveryNotes;
                    }
                // These "601xx" form types map to service and employee codes: "60100" gives "171",
                // "60110" gives "191", "60120" gives "189" and "60126" gives "190".
                case "60100":
                    {
                        return Employee;
                    }
                case "60110":
                    {
                        //Service Call
                        return ServiceCall;
                    }
                case "60120":
                    {
                        //Service Call Solution
                        return ServiceCallSolution;
                    }
                case "60126":
                    {
                        //Service Contract
                        return ServiceContract;
                    }
                case "60150":
                    {
                        //Installed Item
                        return "176";
                    }
                // Returns "24", the value shared by Receipt and IncomingPayment.
                case "170":
                    {
                        return "24";
                    }
                // "204" equals Purchase.DownPayment. The "65301" case below also returns it, and
                // "65308" returns "203", as "65300" does.
                case "65309":
                    {
                        //A/P Downpayment invoice
                        return "204";
                    }
                // Both "392" and "390" give JournalEntry, "30".
                case "392":
                    {
                        //Journal Entry
                        return JournalEntry;
                    }
                case "390":
                    {
                        //Journal Entry
                        return JournalEntry;
                    }
                case "672":
                    {
                        return ProductTree;
                    }
                case "393":
                    {
                        //Journal Voucher
                        return JournalVoucher;
                    }
                case "670":
                    {
                        return RecurringTransactions;
                    }
                case "60020":
                    {
                        return PickList;
                    }
                case "65301":
                    {
                        return "204";
                    }
                case "65308":
                    {
                        return "203";
                    }
                // Matches the form type "85", and like "60020" it returns PickList, "156".
                case SpecialPricesForGroups:
                    {
                        return PickList;
                    }
            }
            // Reached for null and for every form type without a case.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFromTable(string table)
        {
            // Table names must match exactly, so "oinv" or " OINV" falls through to null, while
            // "OINV" returns "13". Each table maps to exactly one code.
            switch (table)
            {
                // "14" is the same value as CreditMemo; "ORPC" below gives "19", the purchase
                // credit memo code.
                case "ORIN":
                    {
                        //AR Credit Memo
                        return "14";
                    }
                case "ODLN":
                    {
                        //Delivery Note
                        return DeliveryNotes;
                    }
                // Returns "203", matching Sales.DownPayment; "ODPO" below returns the purchase
                // counterpart, "204".
                case "ODPI":
                    {
                        //A/R Downpayment Invoice
                        return "203";
                    }
                case "OINV":
                    {
                        //Invoice
                        return Invoice;
                    }
                case "ORDR":
                    {
                        //Sales Order
                        return Order;
                    }
                case "OQUT":
                    {
                        //Sales Quotation
                        return Quotation;
                    }
                case "ORDN":
                    {
                        //Returns
                        return DeliveryNoteReturns;
                    }
                case "ORCT":
                    {
                        //Incoming payment
                        return "24";
                    }
                case "OVPM":
                    {
                        //Pay vendor
                        return "46";
                    }
                case "OCLG":
                    {
                        // Activity
                        return "33";
                    }
                case "OCRD":
                    {
                        return "2";
                    }
                case "OJDT":
                    {
                        return JournalEntry;
                    }
                case "ORCR":
                    {
                        return RecurringTransactions;
                    }
                case "OBTF":
                    {
                        return JournalVoucher;
                    }
                case "OHEM":
                    {
                        return Employee;
                    }
                case "OITM":
                    {
                        return "4";
                    }
                case "OIGE":
                    {
                        return GoodsIssue;
                    }
                case "OIGN":
                    {
                        return GoodsReceipt;
                    }
                case "OWTR":
                    {
                        return StockTransfers;
                    }
                case "OWTQ":
                    {
                        return StockTransferRequest;
                    }
                case "OPKL":
                    {
                        return PickList;
                    }
                case "OWOR":
                    {
                        return ProductionOrder;
                    }
                case "ORPC":
                    {
                        return "19";
                    }
                case "ODPO":
                    {
                        return "204";
                    }
                case "OPDN":
                    {
                        return GoodsReceiptPo;
                    }
                case "OPOR":
                    {
                        return PurchaseOrder;
                    }
                case "ORPD":
                    {
                        return GoodsReturns;
                    }
                case "OPCH":
                    {
                        return PurchaseInvoice;
                    }
                case "OPQT":
                    {
                        return PurchaseQuotation;
                    }
                // "OPRQ" gives "1470000113", the same code form type "1470000200" yields, so both
                // lookups agree on this object.
                case "OPRQ":
                    {
                        return "1470000113";
                    }

                // The literal results here equal constants: "97" is Opportunity and "176" is
                // CustomerEquipmentCard.
                case "OOPR":
                    {
                        return "97";
                    }
                case "OSCL":
                    {
                        return ServiceCall;
                    }
                case "OCTR":
                    {
                        return ServiceContract;
                    }
                case "OINS":
                    {
                        return "176";
                    }
                case "OSLT":
                    {
                        return ServiceCallSolution;
                    }
                case "OITT":
                    {
                        return ProductTree;
                    }
            }
            // Reached for null and for any table not listed above.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPurchaseDocument(string objectType)
        {
            // The set holds eight codes: "540000006", "22", "20", "21", "18", "19", "204" and
            // "1470000113". The last three literals equal Purchase.CreditMemo, DownPayment and
            // Request. Null or any other string returns false.
            switch (objectType)
            {
                case PurchaseQuotation:
                case PurchaseOrder:
                case GoodsReceiptPo:
                case GoodsReturns:
                case PurchaseInvoice:
                case "19":
                case "204":
                case "1470000113":
                    return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSalesDocument(string objectType)
        {
            switch (objectType)
            {
                // The set holds seven codes: "23", "17", "15", "16", "13", "14" and "203". The
                // literals equal Sales.CreditMemo and Sales.DownPayment. No code is in both this
                // set and the purchase set.
                case Quotation:
                case Order:
                case DeliveryNotes:
                case DeliveryNoteReturns:
                case Invoice:
                case "14":
                case "203":
                    return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSalesOrPurchaseDocument(string objectType)
        {
            // Because the two sets share no code, the order of the checks never changes the
            // result; exactly fifteen codes return true. For example, "22" fails the sales check
            // and passes the purchase check, while "1250000001" fails both and returns false.
            return IsSalesDocument(objectType) || IsPurchaseDocument(objectType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SAPbouiCOM.BoFormObjectEnum GetAsBoFormObjectEnum(string objectType)
        {
            // Convert.ToInt32 parses the string with the current culture. Null gives 0,
            // non-numeric text throws FormatException, and values above Int32.MaxValue throw
            // OverflowException. The cast does not check that the number is a defined enum member,
            // so "13" becomes (BoFormObjectEnum)13 whether or not a member has that value.
            return (SAPbouiCOM.BoFormObjectEnum)System.Convert.ToInt32(objectType);
        }

        /// <summary>
        /// Repeats the purchase document codes under short names, with the same values as the
        /// top-level constants. Inside this type, names such as Quotation and Order refer to these
        /// members and hide the outer ones.
        /// </summary>
        public struct Purchase
        {
            public const string Quotation = "540000006";

            public const string Order = "22";

            public const string Returns = "21";

            public const string GoodsReceiptPo = "20";

            public const string Invoice = "18";

            public const string CreditMemo = "19";

            /// <summary>
            /// "204" is also what GetFromTable("ODPO") and form types "65309" and "65301" return.
            /// </summary>
            public const string DownPayment = "204";

            public const string Request = "1470000113";
        }

        /// <summary>
        /// Repeats the sales document codes under short names. Quotation, Order, Returns, Delivery
        /// and Invoice equal the top-level Quotation, Order, DeliveryNoteReturns, DeliveryNotes and
        /// Invoice.
        /// </summary>
        public struct Sales
        {
            public const string Quotation = "23";

            public const string Order = "17";

            public const string Returns = "16";

            public const string Delivery = "15";

            public const string Invoice = "13";

            public const string CreditMemo = "14";

            /// <summary>
            /// "203" is what GetFromTable("ODPI") and form types "65300" and "65308" return, and it
            /// feeds the top-level Downpayment alias.
            /// </summary>
            public const string DownPayment = "203";
        }
    }
}
