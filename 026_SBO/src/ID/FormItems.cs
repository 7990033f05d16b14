/*
 * Holds string identifiers grouped first by form and then by control kind in nested structs, plus
 * one lookup that maps five form-type strings to identifiers taken from those structs and every
 * other input to null. The nested structs carry no instance data, so callers reach a value by its
 * full path: FormItems.BusinessPartners.EditText.Code yields "5". GetPrimaryKeyItemUidFromFormType
 * reads five of these constants, so editing one of them also changes what the lookup returns. Most
 * members are const and are copied into calling code at compile time. Some are static string
 * fields, which are read at run time and can be reassigned by any caller.
 */
using System;
using System.Runtime.CompilerServices;

namespace SBO.ID
{
    /// <summary>
    /// FormItems declares no instance fields, so a FormItems value holds nothing. It acts only as
    /// an outer container for the static lookup and the nested structs, and callers never need an
    /// instance of it.
    /// </summary>
    public struct FormItems
    {
        /// <summary>
        /// Stops the JIT from inlining this lookup into its callers, so each use runs as a real
        /// call and appears as its own frame in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPrimaryKeyItemUidFromFormType(string formType)
        {
            // The string switch compares the whole value ordinally and case-sensitively, so "134"
            // matches but " 134" or "0134" fall through to default. A null formType matches no
            // case label, reaches default as well and returns null without throwing. Worked
            // example: "60100" returns EmployeeMasterData.EditText.EmployeeNo, which is "33".
            switch (formType)
            {
                // Returns "5". BusinessPartners.EditText.Code and Items.EditText.ItemCode hold the
                // same string, so three of the five form types give an identical result, and the
                // result alone does not reveal which form type was passed.
                case "651":
                    return Activities.EditText.Number;
                case "134":
                    return BusinessPartners.EditText.Code;
                // Returns "33", the only value in this switch drawn from EmployeeMasterData.
                case "60100": 
                    return EmployeeMasterData.EditText.EmployeeNo;
                case "150": 
                    return Items.EditText.ItemCode;
                // Returns "74" from Opportunity rather than from the obsolete SalesOpportunity,
                // whose EditText.Number holds the same string.
                case "320":
                    return Opportunity.EditText.Number;

                // Every form type not listed above, including null, yields null. A caller must
                // check for null before using the result as an identifier.
                default: return null;
            }
        }

        /// <summary>
        /// Groups the identifiers for this form by control kind. Names such as City, Room, State,
        /// Country and Technician recur in StaticText, EditText and ComboBox with different values,
        /// so the struct named in the path decides which value is read.
        /// </summary>
        public struct ServiceCall
        {
            /// <summary>
            /// Mixes const members with static fields. CallId and Priority can be reassigned at run
            /// time, and every later reader in the process then sees the new value. The const
            /// members can change only when the source changes and callers are recompiled.
            /// </summary>
            public struct StaticText
            {
                public const string City = "1320000197";
                public const string Room = "1320000199";
                public const string State = "1320000203";
                public const string Country = "1320000205";
                public const string Technician = "94";
                public static string CallId = "11";
                public static string Priority = "43";
            }

            /// <summary>
            /// Number and CallId are static fields, not constants. Unlike the const members beside
            /// them, they cannot serve as switch case labels or attribute arguments. CallId here is
            /// "12", while StaticText.CallId is "11".
            /// </summary>
            public struct EditText
            {
                public const string BpCode = "14";
                public const string BpName = "79";
                public const string Telephone = "107";
                public const string Subject = "6";
                public const string Remarks = "54";
                public static string Number = "540000180";
                public static string CallId = "12";
                public const string City = "1320000198";
                public const string Room = "1320000202";
                public const string Duration = "1320000186";
                public const string Technician = "93";
                public const string SerialNumber = "85";
                public const string CustomerReference = "234000007";
                public const string ManufacturerSerialNumber = "29";
                public const string ItemCode = "33";
                public const string ItemName = "65";
                public const string ItemGroup = "36";
            }

            /// <summary>
            /// Browse and Delete carry values specific to this struct. Activities.Button.Browse,
            /// for example, is "55" while this Browse is "234000002", so a Button constant has to
            /// come from the struct of the form being handled.
            /// </summary>
            public struct Button
            {
                public const string Browse = "234000002";
                public const string Delete = "234000004";
            }

            /// <summary>
            /// State and Country appear here and under StaticText with different values
            /// ("1320000204" here, "1320000203" there), so the same field name maps to a separate
            /// identifier for each control kind.
            /// </summary>
            public struct ComboBox
            {
                public const string CallStatus = "38";
                public const string Priority = "42";
                public const string CallType = "44";
                public const string MeetingLocation = "1320000192";
                public const string AddressId = "1320000194";
                public const string State = "1320000204";
                public const string Country = "1320000206";
            }

            public struct Folder
            {
                public const string Attachments = "234000005";
                public const string General = "146";
            }

            /// <summary>
            /// Declares only the matrix identifier in _UID. Unlike
            /// BusinessPartners.MatrixAddressValues, it has no Columns struct.
            /// </summary>
            public struct MatrixAttachments
            {
                public const string _UID = "234000001";
            }

            public struct RadioButton
            {
                public const string ServiceCallTypePurchasing = "234000153";
            }

        }

        /// <summary>
        /// Its BpCode is a static field with the same value as
        /// PurchaseBlanketAgreement.EditText.BpCode. The two are separate fields, so assigning one
        /// at run time leaves the other unchanged.
        /// </summary>
        public struct SalesBlanketAgreement
        {
            public struct EditText
            {
                public static string BpCode = "1250000006";
            }
        }

        public struct PurchaseBlanketAgreement
        {
            public struct EditText
            {
                public static string BpCode = "1250000006";
            }
        }

        /// <summary>
        /// Its only member is a static field that can be reassigned at run time.
        /// ServiceCall.EditText.SerialNumber, by contrast, is a const with a different value.
        /// </summary>
        public struct SerialNumberDetails
        {
            public struct EditText
            {
                public static string SerialNumber = "54";
            }
        }

        /// <summary>
        /// Every member here is a static field. BinLocationCode holds the same string as
        /// ResourcesMasterData.Folder.Attachments, so an identifier string alone does not tell
        /// which form or control it belongs to.
        /// </summary>
        public struct BinLocationMasterData
        {
            public struct EditText
            {
                public static string BinLocationCode = "1470000031";
            }

            public struct Button
            {
                public static string AddFindOkButtonUid = "1470000004";
            }
        }

        /// <summary>
        /// All members are static fields. Folder.ExchangeRates is "5" and Matrix.ExchangeRates is
        /// "4": the names match but the values do not, so the control-kind struct in the path
        /// selects the identifier.
        /// </summary>
        public struct ExchangeRatesAndIndexes
        {
            public struct ComboBox
            {
                public static string Year = "12";
                public static string Month = "13";
            }
            public struct Folder
            {
                public static string ExchangeRates = "5";
            }

            public struct Button
            {
                public static string AutoImport = "16";
                public static string AutoExport = "17";
                public static string SetRateForSelectionCriteria = "18";
                public static string ImportFromInternet = "19";
            }

            /// <summary>
            /// Declares two matrix identifiers, Indexes and ExchangeRates, and no Uid or _UID
            /// member.
            /// </summary>
            public struct Matrix
            {
                public static string Indexes = "3";
                public static string ExchangeRates = "4";
            }

        }
        /// <summary>
        /// Its EditText.Number is what GetPrimaryKeyItemUidFromFormType returns for "651". Editing
        /// that constant changes the lookup result too, and code compiled against the old const
        /// keeps the old value until it is rebuilt.
        /// </summary>
        public struct Activities
        {
            public struct Button
            {
                public const string Browse = "55";
                public const string Delete = "57";
            }

            public struct EditText
            {
                public const string Number = "5";
                public const string BpCode = "9";
                public const string BpName = "10";
                public const string BpType = "11";
                public const string Telephone = "15";
                public const string Remarks = "53";
                public const string Content = "25";
                public const string Duration = "78";
                public const string Reminder = "86";
                public const string LinkedDocumentNumber = "45";
                public const string PreviousActivity = "148";
                public const string SourceObjectType = "143";
                public const string SourceObjectNumber = "145";
                public const string Street = "135";
                public const string City = "136";
                public const string Room = "141";
            }

            /// <summary>
            /// Attachments and General are folder identifiers. They are separate from the
            /// attachments matrix identifier declared in MatrixAttachments below.
            /// </summary>
            public struct Folder
            {
                public const string Attachments = "51";
                public const string General = "65";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "90";
            }
        }

        /// <summary>
        /// Keeps only the two button identifiers Start and Stop for this form.
        /// </summary>
        public struct AddonManager
        {
            public struct Button
            {
                public const string Start = "10";
                public const string Stop = "11";
            }
        }

        /// <summary>
        /// A cell is addressed with two constants: the matrix Uid "3" and a column value such as
        /// Columns.Number "1". Columns.Type shares "1880000002" with
        /// ProductionOrder.MatrixComponents.Columns.Type.
        /// </summary>
        public struct BillOfMaterial
        {
            public struct Matrix
            {
                public const string Uid = "3";
                public struct Columns
                {
                    /// <summary>
                    /// Hash is "0", as in most matrices in this file that declare a Hash column.
                    /// InventoryCounting and InventoryPosting use "1470000000" instead.
                    /// </summary>
                    public const string Hash = "0";
                    public const string Number = "1";
                    public const string Description = "44";
                    public const string Type = "1880000002";
                }
            }
        }

        /// <summary>
        /// FromBpCode and ToBpCode hold two distinct values. CustomerReceivablesAging and
        /// VendorLiabilitiesAging share their own pair, which differs from this one.
        /// </summary>
        public struct BpReconciliation
        {
            public struct EditText
            {
                public const string FromBpCode = "120000008";
                public const string ToBpCode = "120000077";
            }
        }

        /// <summary>
        /// The largest group here. Its EditText.Code ("5") is the lookup result for "134".
        /// Identifiers are split across Button, ComboBox, EditText, Folder, several matrix structs
        /// and StaticText, and a name such as Currency resolves to "11" under ComboBox but "12"
        /// under StaticText.
        /// </summary>
        public struct BusinessPartners
        {
            /// <summary>
            /// Browse and Delete use values distinct from the same-named buttons of other forms,
            /// while ContactPersonSetAsDefault and AddressSetAsDefault appear only in this struct.
            /// </summary>
            public struct Button
            {
                public const string ContactPersonSetAsDefault = "115";
                public const string AddressSetAsDefault = "70";
                public const string Browse = "1320002083";
                public const string Delete = "1320002085";
            }

            /// <summary>
            /// Priority is "179" here but "72" under StaticText. TaxStatus is "76" here but "71"
            /// there, so each name must be read from the struct of the control kind wanted.
            /// </summary>
            public struct ComboBox
            {
                public const string Type = "40";
                public const string Group = "16";
                public const string Currency = "11";
                public const string CurrencyDisplay = "38";
                public const string ShippingType = "102";
                public const string Project = "222";
                public const string SalesEmployee = "52";
                public const string PaymentTerms = "75";
                public const string PriceList = "81";
                public const string DunningTerm = "331";
                public const string CreditCardType = "153";
                public const string Priority = "179";
                public const string Holidays = "283";
                public const string BankCountry = "215";
                public const string BankBank = "209";
                public const string BankAccount = "124";
                public const string Language = "430";
                public const string TaxStatus = "76";
            }

            /// <summary>
            /// Code in this struct is one of the five constants read by
            /// GetPrimaryKeyItemUidFromFormType. The other members are not referenced anywhere in
            /// this file.
            /// </summary>
            public struct EditText
            {
                public const string Code = "5";
                public const string Name = "7";
                public const string WebSite = "394";
                public const string Password = "185";
                public const string ForeignName = "128";
                public const string FederalTaxId = "41";
                public const string AccountBalance = "26";
                public const string Deliveries = "29";
                public const string Orders = "31";
                public const string Oppotunities = "149";
                public const string Tel1 = "43";
                public const string Tel2 = "45";
                public const string MobilePhone = "51";
                public const string Fax = "47";
                public const string Email = "60";
                public const string FactoringIndicatorCode = "39";
                public const string FactoringIndicatorName = "49";
                public const string ContactPerson = "117";
                public const string IdNo2 = "113";
                public const string UnifiedFederalTaxId = "73";
                public const string Remarks = "108";
                public const string InterestOnArraysProcent = "97";
                public const string TotalDiscount = "83";
                public const string CreditLimit = "85";
                public const string CommitmentLimit = "87";
            }

            /// <summary>
            /// Folder identifiers for this form. Attachments is "1320002081", while the attachments
            /// matrix is the separate identifier in MatrixAttachments.
            /// </summary>
            public struct Folder
            {
                public const string General = "3";
                public const string ContactPersons = "13";
                public const string Addresses = "15";
                public const string PaymentTerms = "156";
                public const string PaymentRun = "214";
                public const string Accounting = "4";
                public const string Properties = "10";
                public const string Remarks = "9";
                public const string Attachments = "1320002081";
            }

            /// <summary>
            /// _UID "178" names the matrix, and each Columns member names one column, with values
            /// running from "1" to "9" in the order listed.
            /// </summary>
            public struct MatrixAddressValues
            {
                public const string _UID = "178";
                public struct Columns
                {
                    public const string Name = "1";
                    public const string Street = "2";
                    public const string Block = "3";
                    public const string City = "4";
                    public const string ZipCode = "5";
                    public const string County = "6";
                    public const string State = "7";
                    public const string Country = "8";
                    public const string FederalTaxId = "9";
                }
            }

            public struct MatrixAttachments
            {
                public const string _UID = "1320002082";
            }

            /// <summary>
            /// Column values are not in listed order. Most are small numbers, but FirstName,
            /// LastName and MiddleName use "480000057", "480000059" and "480000061", so a column's
            /// position cannot be worked out from its value.
            /// </summary>
            public struct MatrixContactPersons
            {
                public const string _UID = "107";
                public struct Columns
                {
                    public const string Id = "1";
                    public const string FirstName = "480000057";
                    public const string Title = "51";
                    public const string MiddleName = "480000061";
                    public const string Position = "13";
                    public const string LastName = "480000059";
                    public const string Address = "3";
                    public const string Telephone1 = "4";
                    public const string Telephone2 = "14";
                    public const string MobilePhone = "6";
                    public const string Fax = "7";
                    public const string Pager = "9";
                    public const string Remarks1 = "10";
                    public const string Remarks2 = "11";
                    public const string Email = "8";
                    public const string Password = "12";
                }
            }

            /// <summary>
            /// Declares only the matrix identifier and no Columns.
            /// </summary>
            public struct MatrixPaymentMethods
            {
                public const string _UID = "217";
            }

            /// <summary>
            /// Like MatrixPaymentMethods, this struct gives the matrix identifier alone.
            /// </summary>
            public struct MatrixProperties
            {
                public const string _UID = "136";
            }

            /// <summary>
            /// Many names here mirror EditText or ComboBox members but keep their own values. Code
            /// is "6" here and "5" under EditText, so the struct in the path must match the control
            /// kind being addressed.
            /// </summary>
            public struct StaticText
            {
                public const string Code = "6";
                public const string Name = "8";
                public const string Currency = "12";
                public const string Group = "17";
                public const string FactoringIndicator = "22";
                public const string AccountBalance = "27";
                public const string Deliveries = "30";
                public const string Orders = "32";
                public const string FederalTaxId = "42";
                public const string Tel1 = "44";
                public const string Tel2 = "46";
                public const string MobilePhone = "48";
                public const string Fax = "50";
                public const string SalesEmployee = "59";
                public const string EMail = "61";
                public const string UnifiedFederalTaxId = "62";
                public const string AccountsReceivable = "64";
                public const string TaxStatus = "71";
                public const string Priority = "72";
                public const string PaymentTerms = "78";
                public const string BankCountry = "80";
                public const string PriceList = "82";
                public const string TotalDiscountPercentage = "84";
                public const string CreditLimit = "86";
                public const string CommitmentLimit = "88";
                public const string BankAccount = "90";
                public const string WithholdingTaxPercentage = "93";
                public const string InterestOnArrearsPercentage = "98";
                public const string ShippingType = "101";
                public const string Remarks = "109";
                public const string IdNo2 = "114";
                public const string ContactPerson = "118";
                public const string BankBranch = "120";
                public const string BankCode = "122";
                public const string ConsolidatingBp = "126";
                public const string ForeignName = "129";
                public const string AverageDelay = "144";
                public const string Opportunities = "148";
                public const string CreditCardType = "150";
                public const string CreditCardNo = "151";
                public const string CreditCardExpirationDate = "152";
                public const string TaxGroup = "182";
                public const string Password = "184";
                public const string TaxExemptNo = "189";
                public const string DunningLevel = "194";
                public const string DunningDate = "197";
                public const string HouseBankBank = "208";
                public const string HouseBankAccount = "216";
                public const string HouseBankBranch = "220";
                public const string BpProject = "223";
                public const string Holidays = "284";
                public const string ControlAccounts = "292";
                public const string DunningTerm = "330";
                public const string BpChannelCode = "333";
                public const string Technician = "336";
                public const string Territory = "343";
                public const string TaxCode = "353";
                public const string BusinessPartnerType = "358";
                public const string WebSite = "395";
                public const string Language = "431";
                public const string AutomaticPosting = "1250002075";
            }
        }

        /// <summary>
        /// Campaign keeps only button, folder and attachments-matrix identifiers, with no EditText
        /// group.
        /// </summary>
        public struct Campaign
        {
            public struct Button
            {
                public const string Browse = "1320000038";
                public const string Delete = "1320000040";
            }

            public struct Folder
            {
                public const string Attachments = "1320000029";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "1320000037";
            }
        }

        /// <summary>
        /// The Obsolete attribute makes each reference to this struct raise a compiler warning. Its
        /// members hold the same values as ChooseFromList.Udo but lack Button.New, so moving a
        /// reference to ChooseFromList keeps every value it already reads.
        /// </summary>
        [Obsolete("Spelling error use ChooseFromList version (o and r swaped)")]
        public struct ChooseFormList
        {
            public struct Udo
            {
                public struct Button
                {
                    public const string Select = "1";
                    public const string Cancel = "2";
                    public const string Expand = "13";
                    public const string Collaps = "14";
                }
                public struct CheckBox
                {
                    public const string KeepVisible = "11";
                }
                public struct EditText
                {
                    public const string Find = "6";
                }
                public struct Matrix
                {
                    public const string Uid = "7";
                }
            }
        }

        /// <summary>
        /// Same layout and values as the obsolete ChooseFormList, plus Button.New ("5").
        /// </summary>
        public struct ChooseFromList
        {
            public struct Udo
            {
                public struct Button
                {
                    public const string Select = "1";
                    public const string Cancel = "2";
                    public const string New = "5";
                    public const string Expand = "13";
                    public const string Collaps = "14";
                }
                public struct CheckBox
                {
                    public const string KeepVisible = "11";
                }
                public struct EditText
                {
                    public const string Find = "6";
                }
                /// <summary>
                /// Matrix holds a single Uid, "7", and declares no Columns.
                /// </summary>
                public struct Matrix
                {
                    public const string Uid = "7";
                }
            }
        }

        /// <summary>
        /// ButtonOk and ButtonCancel are "1" and "2", the same strings as
        /// ChooseFromList.Udo.Button.Select and Cancel and as MessageBox.Button.Button1 and
        /// Button2. A matching identifier alone therefore does not show which form it came from.
        /// </summary>
        public struct Common
        {
            public const string ButtonOk = "1";
            public const string ButtonCancel = "2";
        }

        /// <summary>
        /// Address appears here as a folder identifier rather than as an EditText. The only
        /// EditText members are BpCode and BpName.
        /// </summary>
        public struct CustomerEquipmentCard
        {
            public struct Button
            {
                public const string Browse = "83";
                public const string Delete = "81";
            }

            public struct EditText
            {
                public const string BpCode = "48";
                public const string BpName = "49";
            }

            public struct Folder
            {
                public const string Attachments = "39";
                public const string Address = "106";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "98";
            }
        }

        /// <summary>
        /// Holds the same two values as VendorLiabilitiesAging.EditText. The structs are
        /// independent, so changing one leaves the other as it is.
        /// </summary>
        public struct CustomerReceivablesAging
        {
            public struct EditText
            {
                public const string FromBpCode = "10000004";
                public const string ToBpCode = "10000006";
            }
        }

        /// <summary>
        /// Declares one const, BpCode "10".
        /// </summary>
        public struct DiscountGroups
        {
            public struct EditText
            {
                public const string BpCode = "10";
            }
        }

        /// <summary>
        /// None of these members is read by GetPrimaryKeyItemUidFromFormType. It contains two
        /// matrix structs, MatrixItemLines and MatrixServiceLines, and each one pairs its own _UID
        /// with its own Columns.
        /// </summary>
        public struct Documents
        {
            /// <summary>
            /// Uses the same _UID-plus-Columns layout as the matrix structs. Its column values are
            /// in the "10000011" to "10000019" range, separate from the item-line columns.
            /// </summary>
            public struct AddressComponent
            {
                public const string _UID = "10000003";
                public struct Columns
                {
                    public const string Zipcode = "10000013";
                    public const string Country = "10000019";
                    public const string City = "10000011";
                }
            }

            public struct Button
            {
                public const string Browse = "1320002139";
                public const string Delete = "1320002141";
                public const string ShipToAddress = "10002101";
                public const string BillPayToAddress = "10002102";
            }

            /// <summary>
            /// The struct names Checkbox and Combobox differ in case from CheckBox and ComboBox
            /// elsewhere in the file. C# names are case-sensitive, so references must use this
            /// exact spelling.
            /// </summary>
            public struct Checkbox
            {
                public const string ProcurementDocument = "104";
                public const string SplitPurchaseOrder = "106";
                public const string NetProcedure = "125";
                public const string PrintPickingSheet = "126";
                public const string Approved = "136";
                public const string AllowPartialDelivery = "137";
                public const string BlockDunningLetters = "144";
                public const string PaymentBlock = "149";
                public const string MaximumCashDiscount = "151";
                public const string CreateOnlineQuotation = "540002125";
            }

            public struct Combobox
            {
                public const string DocumentType = "3";
                public const string ContactPerson = "85";
                public const string Currency = "70";
                public const string SummaryType = "75";
                public const string SalesEmployee = "20";
                public const string Project = "157";
                public const string PaymentTerms = "47";
                public const string PaymentMethod = "148";
                public const string Language = "216";
                public const string Series = "88";
                public const string ShippingType = "121";
                public const string Indicator = "120";
                public const string Status = "81";
                public const string ShipTo = "40";
                public const string BillPayTo = "226";
            }

            /// <summary>
            /// CopyTo and CopyFrom sit in their own struct rather than in Button, so they are
            /// reached as Documents.CopyButtons.CopyTo.
            /// </summary>
            public struct CopyButtons
            {
                public const string CopyTo = "10000329";
                public const string CopyFrom = "10000330";
            }

            /// <summary>
            /// PostingDate "10" and BpCode "4" belong to this struct only. IncomingPayment uses
            /// "10" for PostingDate too, but "5" for BpCode.
            /// </summary>
            public struct EditText
            {
                public const string BpCode = "4";
                public const string Number = "8";
                public const string BpName = "54";
                public const string CustomerRefNumber = "14";
                public const string Comments = "16";
                public const string PostingDate = "10";
                public const string DueDate = "12";
                public const string DeliveryDate = "12";
                public const string DocumentDiscountPercentage = "24";
                public const string ShipToAddress = "92";
                public const string BillPayToAddress = "6";
            }

            public struct Folder
            {
                public const string Content = "112";

                public const string Logistics = "114";
                public const string Accounting = "138";
                public const string Attachment = "1320002137";
            }

            public struct MatrixAttachment
            {
                public const string _UID = "1320002138";
            }

            /// <summary>
            /// _UID "38" names the item-lines matrix, and the Columns values follow no numeric
            /// order. OcrCode through OcrCode5 run downward from "2004" to "2000", while
            /// JournalEntry.MatrixLines.Columns assigns other values to OcrCode2 through OcrCode5,
            /// so column constants from one matrix cannot stand in for another's.
            /// </summary>
            public struct MatrixItemLines
            {
                public const string _UID = "38";

                public struct Columns
                {
                    public const string DiscountPercentage = "15";
                    public const string Project = "31";
                    public const string SalesEmployee = "27";
                    public const string ProfitCenter = "30";
                    public const string WarehouseCode = "24";
                    public const string VatCode = "18";

                    public const string Hash = "0";

                    public const string ItemCode = "1";
                    public const string BpCatalogNumber = "2";

                    public const string ItemName = "3";

                    public const string Barcode = "4";

                    public const string LineStatus = "40";

                    public const string LineType = "257";

                    public const string Quantity = "11";

                    public const string OcrCode = "2004";

                    public const string OcrCode2 = "2003";

                    public const string OcrCode3 = "2002";

                    public const string OcrCode4 = "2001";

                    public const string OcrCode5 = "2000";

                    public const string DeliveredQty = "10000312";
                    public const string CogsOrcCo2 = "10002039";

                    public const string TotalLc = "21";

                    public const string LineNum = "110";

                    public const string ItemsPerUnit = "213";
                    public const string GlAccount = "29";
                    public const string UnitPrice = "14";
                }
            }

            /// <summary>
            /// GlAccount is "94" here but "29" in MatrixItemLines.Columns. Description "1" equals
            /// ItemLines' ItemCode, so a column value means something only together with its own
            /// matrix _UID.
            /// </summary>
            public struct MatrixServiceLines
            {
                public const string _UID = "39";

                public struct Columns
                {
                    public const string Hash = "0";
                    public const string GlAccount = "94";
                    public const string Description = "1";
                }
            }
        }

        /// <summary>
        /// Declares its constant directly, without a Button sub-struct, in the same way as Common.
        /// </summary>
        public struct DrawDocumentWizard
        {
            public const string ButtonFinish = "49";
        }

        /// <summary>
        /// EditText.EmployeeNo ("33") is the lookup result for "60100". Folder.Address is a folder
        /// identifier, not an edit field.
        /// </summary>
        public struct EmployeeMasterData
        {
            public struct Button
            {
                public const string Browse = "139";
                public const string Delete = "141";
            }

            public struct EditText
            {
                public const string EmployeeNo = "33";
            }

            public struct Folder
            {
                public const string Attachments = "143";
                public const string Address = "26";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "142";
            }
        }

        /// <summary>
        /// Folder and Matrix hold the same values as in GoodsReceipt. This struct also declares
        /// Button and MatrixAttachments, which GoodsReceipt lacks.
        /// </summary>
        public struct GoodsIssue
        {
            public struct Button
            {
                public const string Browse = "1320000082";
                public const string Delete = "1320000084";
            }

            public struct Folder
            {
                public const string Attachments = "1320000080";
                public const string Contents = "1320000079";
            }

            /// <summary>
            /// Names its matrix identifier Lines, as GoodsReceipt, InventoryCounting,
            /// InventoryPosting and InventoryTransfer do, where many other matrix structs use Uid
            /// or _UID.
            /// </summary>
            public struct Matrix
            {
                public const string Lines = "13";

                public struct Columns
                {
                    public const string Hash = "0";
                    public const string ItemCode = "1";
                    public const string ItemName = "2";
                }
            }

            public struct MatrixAttachments
            {
                public const string _UID = "1320000081";
            }
        }

        /// <summary>
        /// GoodsReceipt has no Button or attachments-matrix members, although its
        /// Folder.Attachments matches GoodsIssue's value.
        /// </summary>
        public struct GoodsReceipt
        {
            public struct Folder
            {
                public const string Attachments = "1320000080";
                public const string Contents = "1320000079";
            }

            public struct Matrix
            {
                public const string Lines = "13";

                public struct Columns
                {
                    public const string Hash = "0";
                    public const string ItemCode = "1";
                    public const string ItemName = "2";
                }
            }
        }

        /// <summary>
        /// Every member holds the same value as its counterpart in OutgoingPayment. They are
        /// separate constants, so a change to one does not reach the other.
        /// </summary>
        public struct IncomingPayment
        {
            public struct EditText
            {
                public const string BpCode = "5";
                public const string BpName = "32";
                public const string Number = "3";
                public const string PostingDate = "10";
                public const string DueDate = "121";
                public const string DocumentDate = "90";
                public const string Reference = "22";
                public const string TransactionNumber = "52";
                public const string Remarks = "26";
                public const string JournalRemarks = "59";
            }

            /// <summary>
            /// Customer, Supplier and Account are "56", "57" and "58", matching
            /// OutgoingPayment.OptionButton.
            /// </summary>
            public struct OptionButton
            {
                public const string Customer = "56";
                public const string Supplier = "57";
                public const string Account = "58";
            }
        }

        /// <summary>
        /// Columns match InventoryPosting's exactly, but Lines is "1470000021" here and
        /// "1470000022" there. Only the matrix identifier tells the two apart.
        /// </summary>
        public struct InventoryCounting
        {
            public struct Matrix
            {
                public const string Lines = "1470000021";

                public struct Columns
                {
                    public const string Hash = "1470000000";
                    public const string ItemCode = "1470000001";
                    public const string ItemName = "1470000003";
                }
            }
        }

        /// <summary>
        /// Keeps browse, delete, folder and attachments-matrix identifiers only.
        /// </summary>
        public struct InventoryMasterData
        {
            public struct Button
            {
                public const string Browse = "1320002071";
                public const string Delete = "1320002073";
            }

            public struct Folder
            {
                public const string Attachments = "1320002069";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "1320002070";
            }
        }

        /// <summary>
        /// Counterpart of InventoryCounting. Its column values are identical, and only Lines
        /// differs.
        /// </summary>
        public struct InventoryPosting
        {
            public struct Matrix
            {
                public const string Lines = "1470000022";

                public struct Columns
                {
                    public const string Hash = "1470000000";
                    public const string ItemCode = "1470000001";
                    public const string ItemName = "1470000003";
                }
            }
        }

        /// <summary>
        /// EditText.BpCode is "3", the same string as LandedCosts.EditText.BpCode and
        /// LastPricesReport.EditText.BpCode.
        /// </summary>
        public struct InventoryTransfer
        {
            public struct Button
            {
                public const string Browse = "1320000092";
                public const string Delete = "1320000094";
            }

            public struct EditText
            {
                public const string BpCode = "3";
            }

            public struct Folder
            {
                public const string Attachments = "1320000082";
            }

            public struct Matrix
            {
                public const string Lines = "23";

                public struct Columns
                {
                    public const string Hash = "0";
                    public const string ItemCode = "1";
                    public const string ItemName = "2";
                }
            }

            public struct MatrixAttachments
            {
                public const string _UID = "1320000096";
            }
        }

        /// <summary>
        /// EditText.ItemCode "5" is the lookup result for "150". Fields that appear as ComboBox or
        /// EditText mostly have a StaticText counterpart with its own value: ItemGroup is "39" as
        /// ComboBox and "40" as StaticText.
        /// </summary>
        public struct Items
        {
            public struct ComboBox
            {
                public const string ItemType = "214";
                public const string ItemGroup = "39";
                public const string UoMGroup = "10002056";
                public const string PriceList = "24";
                public const string UnitPriceCurreny = "1470002295";
            }

            public struct EditText
            {
                public const string ItemCode = "5";
                public const string ItemName = "7";
                public const string ItemForeignName = "44";
                public const string BarCode = "107";
                public const string UnitPrice = "34";
                public const string ItemsPerPurchaseUnit = "22";
            }

            public struct Folder
            {
                public const string General = "163";
            }

            public struct StaticText
            {
                public const string ItemNo = "6";
                public const string Description = "8";
                public const string ForeignName = "45";
                public const string ItemType = "215";
                public const string ItemGroup = "40";
                public const string UoMGroup = "10002055";
                public const string PriceList = "25";
                public const string BarCode = "106";
                public const string UnitPrice = "52";
            }
        }

        /// <summary>
        /// EditText.Number "141" is separate from the matrix. MatrixLines pairs Uid "76" with its
        /// own Columns.
        /// </summary>
        public struct JournalEntry
        {
            public struct EditText
            {
                public const string Number = "141";
            }

            public struct MatrixLines
            {
                public const string Uid = "76";

                public struct Columns
                {
                    public const string Hash = "0";
                    public const string AcctCode = "1";
                    public const string AcctName = "2";
                    public const string Debit = "5";
                    public const string Credit = "6";
                    public const string GrossValue = "73";
                    public const string BaseAmount = "35";
                    public const string OcrCode2 = "2001";
                    public const string ProficCenter = "2006";
                    public const string OcrCode3 = "2003";
                    public const string OcrCode4 = "2004";
                    public const string OcrCode5 = "2005";
                    public const string PayBlock = "350001046";
                    public const string PayBlockRef = "350001048";
                }
            }
        }

        /// <summary>
        /// Declares one const, BpCode "3".
        /// </summary>
        public struct LandedCosts
        {
            public struct EditText
            {
                public const string BpCode = "3";
            }
        }

        /// <summary>
        /// BpCode appears twice with different values, "22" under CheckBox and "3" under EditText,
        /// so the struct in the path decides which control is meant.
        /// </summary>
        public struct LastPricesReport
        {
            public struct CheckBox
            {
                public const string BpCode = "22";
            }

            public struct EditText
            {
                public const string BpCode = "3";
                public const string ItemCode = "4";
            }
        }

        /// <summary>
        /// Button1 to Button3 hold "1" to "3". The first two equal Common.ButtonOk and
        /// Common.ButtonCancel.
        /// </summary>
        public struct MessageBox
        {
            public struct Button
            {
                public const string Button1 = "1";
                public const string Button2 = "2";
                public const string Button3 = "3";
            }
        }

        /// <summary>
        /// EditText.Number "74" is the lookup result for "320". The obsolete SalesOpportunity
        /// repeats the four EditText values here.
        /// </summary>
        public struct Opportunity
        {
            public struct Button
            {
                public const string Browse = "173";
                public const string Delete = "175";
            }

            public struct EditText
            {
                public const string BpCode = "9";
                public const string BpName = "11";
                public const string OpportunityName = "137";
                public const string Number = "74";
            }

            public struct Folder
            {
                public const string Attachments = "7";
                public const string Potential = "4";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "172";
            }

            public struct RadioButton
            {
                public const string OpTypePurchasing = "234000003";
            }
        }

        /// <summary>
        /// Mirrors IncomingPayment value for value, kept as separate constants.
        /// </summary>
        public struct OutgoingPayment
        {
            public struct EditText
            {
                public const string BpCode = "5";
                public const string BpName = "32";
                public const string Number = "3";
                public const string PostingDate = "10";
                public const string DueDate = "121";
                public const string DocumentDate = "90";
                public const string Reference = "22";
                public const string TransactionNumber = "52";
                public const string Remarks = "26";
                public const string JournalRemarks = "59";
            }

            public struct OptionButton
            {
                public const string Customer = "56";
                public const string Supplier = "57";
                public const string Account = "58";
            }
        }

        /// <summary>
        /// Each of the three matrix structs pairs a Uid with Columns. Number and Description shift
        /// between them ("8"/"7", "9"/"8", "10"/"9"), so columns must come from the struct of the
        /// matrix in use.
        /// </summary>
        public struct PickAndPack
        {
            public struct Button
            {
                public const string GoBackIcon = "9";
                public const string ReleaseToPickList = "11";
                public const string Deliver = "13";
                public const string DrawerOpen = "7";
                public const string DrawerReleased = "6";
                public const string DrawerPicked = "8";
            }

            public struct MatrixOpen
            {
                public const string Uid = "10";

                public struct Columns
                {
                    public const string Hash = "0";
                    public const string Number = "8";
                    public const string Description = "7";
                    public const string BpCatalogNo = "1320000108";
                    public const string Barcode = "1320000110";
                }
            }

            public struct MatrixPickedDetailed
            {
                public const string Uid = "19";

                public struct Columns
                {
                    public const string Hash = "0";
                    public const string Number = "9";
                    public const string Description = "8";
                    public const string BpCatalogNo = "1320000098";
                    public const string Barcode = "1320000100";
                }
            }

            public struct MatrixReleasedDetailed
            {
                public const string Uid = "17";

                public struct Columns
                {
                    public const string Hash = "0";
                    public const string Number = "10";
                    public const string Description = "9";
                    public const string BpCatalogNo = "1320000094";
                    public const string Barcode = "1320000096";
                }
            }
        }

        /// <summary>
        /// Remarks is "17" both as EditText and as StaticText. Other shared names differ, with
        /// PickNumber "6" versus "5".
        /// </summary>
        public struct Picklist
        {
            public struct Button
            {
                public const string Find = "3";
                public const string Cancel = "4";
                public const string Deliver = "56";
                public const string PickAll = "57";
                public const string ClearAll = "58";
            }

            public struct Combobox
            {
                public const string User = "20";
                public const string Status = "52";
            }

            public struct EditText
            {
                public const string Remarks = "17";
                public const string PickNumber = "6";
                public const string PickDate = "9";
                public const string Picker = "7";
            }

            public struct Matrix
            {
                public const string Uid = "11";

                /// <summary>
                /// Hash is listed last but still holds "0". ItemCode "12" comes before ItemName
                /// "11".
                /// </summary>
                public struct Columns
                {
                    public const string ItemCode = "12";
                    public const string ItemName = "11";
                    public const string Hash = "0";
                }
            }

            public struct StaticText
            {
                public const string Remarks = "17";
                public const string PickNumber = "5";
                public const string PickDate = "10";
                public const string User = "19";
                public const string Picker = "8";
                public const string Status = "53";
            }
        }

        /// <summary>
        /// MatrixComponents pairs _UID "37" with Columns. Folder.Components "35" is a separate
        /// folder identifier.
        /// </summary>
        public struct ProductionOrder
        {
            public struct ComboBox
            {
                public const string Status = "10";
            }

            public struct EditText
            {
                public const string ProductNumber = "6";
                public const string ProductDescription = "8";
                public const string PlannedQuantity = "12";
                public const string UoM = "76";
                public const string Warehouse = "78";
                public const string Number = "18";
                public const string OrderDate = "24";
                public const string DueDate = "26";
                public const string SalesOrder = "32";
                public const string Customer = "68";
                public const string Remarks = "3";
                public const string JournalRemark = "84";
            }

            public struct Folder
            {
                public const string Components = "35";
            }

            public struct MatrixComponents
            {
                public const string _UID = "37";

                public struct Columns
                {
                    public const string Hash = "0";
                    public const string Number = "4";
                    public const string Description = "3";
                    public const string Type = "1880000002";
                }
            }

            public struct StaticText
            {
                public const string Project = "540000152";
            }
        }

        /// <summary>
        /// Folder.Attachments "1470000031" is the same string as
        /// BinLocationMasterData.EditText.BinLocationCode.
        /// </summary>
        public struct ResourcesMasterData
        {
            public struct Button
            {
                public const string Browse = "1470000134";
                public const string Delete = "1470000136";
            }

            public struct Folder
            {
                public const string Attachments = "1470000031";
                public const string General = "1470000025";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "1470000133";
            }
        }

        /// <summary>
        /// Each reference raises a compiler warning. Its four values match Opportunity.EditText, so
        /// switching to Opportunity keeps them, but this struct has no Button, Folder or attachment
        /// members.
        /// </summary>
        [Obsolete("Use opportunity instead")]
        public struct SalesOpportunity
        {
            public struct EditText
            {
                public const string BpCode = "9";
                public const string BpName = "11";
                public const string OpportunityName = "137";
                public const string Number = "74";
            }
        }

        /// <summary>
        /// Holds BpCode "2" and BpName "4", values not used for these names elsewhere in the file.
        /// </summary>
        public struct ServiceContract
        {
            public struct Button
            {
                public const string Browse = "88";
                public const string Delete = "86";
            }

            public struct EditText
            {
                public const string BpCode = "2";
                public const string BpName = "4";
                public const string ContractNumber = "10";
            }

            public struct Folder
            {
                public const string Attachments = "47";
                public const string General = "48";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "85";
            }
        }

        /// <summary>
        /// MatrixAttachments._UID "38" equals Documents.MatrixItemLines._UID, so identifiers repeat
        /// across unrelated structs.
        /// </summary>
        public struct SolutionsKnowledgeBase
        {
            public struct Button
            {
                public const string Browse = "35";
                public const string Delete = "37";
            }

            public struct Folder
            {
                public const string Attachments = "34";
                public const string Description = "33";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "38";
            }
        }

        /// <summary>
        /// EditText holds both BpCode and Find, and Matrix pairs Uid "14" with Columns whose Hash
        /// is "0".
        /// </summary>
        public struct SpecialPricesForBusinessPartners
        {
            public struct EditText
            {
                public const string BpCode = "5";
                public const string Find = "1470000051";
            }

            public struct Matrix
            {
                public const string Uid = "14";

                public struct Columns
                {
                    public const string Hash = "0";
                    public const string ItemNumber = "1";
                    public const string ItemDescription = "2";
                }
            }
        }

        /// <summary>
        /// Holds the same pair of values as CustomerReceivablesAging.EditText, kept as independent
        /// constants.
        /// </summary>
        public struct VendorLiabilitiesAging
        {
            public struct EditText
            {
                public const string FromBpCode = "10000004";
                public const string ToBpCode = "10000006";
            }
        }
    }
}
