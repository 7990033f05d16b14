// Stand-in for the ERP client's DI API: properties of business objects and their lines, as the add-on
// uses them. Each property is a column of the object's client table (or lines table).
// Generated from stubs/SAPbobsCOM/gen/members.spec by gen/genmembers.py.
using System;

namespace SAPbobsCOM
{
    public partial class Attachments2_Lines
    {
        public string FileExtension { get { return GetString("FileExt"); } set { Set("FileExt", value); } }
        public string FileName { get { return GetString("FileName"); } set { Set("FileName", value); } }
        public BoYesNoEnum Override { get { return GetEnum<BoYesNoEnum>("Override"); } set { SetEnum("Override", value); } }
        public string SourcePath { get { return GetString("srcPath"); } set { Set("srcPath", value); } }
    }

    public partial class BPAccountReceivablePayble
    {
        public string AccountCode { get { return GetString("AcctCode"); } set { Set("AcctCode", value); } }
        public BoBpAccountTypes AccountType { get { return GetEnum<BoBpAccountTypes>("AcctType"); } set { SetEnum("AcctType", value); } }
    }

    public partial class BPPaymentMethods
    {
        public string PaymentMethodCode { get { return GetString("PymCode"); } set { Set("PymCode", value); } }
    }

    public partial class Budget
    {
        public int BudgetType { get { return I("BudgType"); } set { Set("BudgType", value); } }
        public string Code { get { return S("Code"); } set { Set("Code", value); } }
        public string Name { get { return S("Name"); } set { Set("Name", value); } }
        public int Year { get { return I("FinancYear"); } set { Set("FinancYear", value); } }
    }

    public partial class IChartOfAccounts
    {
        public BoAccountTypes AccountType { get { return E<BoAccountTypes>("ActType"); } set { Set("ActType", value); } }
        public BoYesNoEnum BudgetAccount { get { return YN("Budget"); } set { Set("Budget", value); } }
        public int Category { get { return I("Category"); } set { Set("Category", value); } }
        public string Code { get { return S("AcctCode"); } set { Set("AcctCode", value); } }
        public BoYesNoEnum DistributionRule2Relevant { get { return YN("Dim2Relvnt"); } set { Set("Dim2Relvnt", value); } }
        public BoYesNoEnum DistributionRule3Relevant { get { return YN("Dim3Relvnt"); } set { Set("Dim3Relvnt", value); } }
        public BoYesNoEnum DistributionRule4Relevant { get { return YN("Dim4Relvnt"); } set { Set("Dim4Relvnt", value); } }
        public BoYesNoEnum DistributionRule5Relevant { get { return YN("Dim5Relvnt"); } set { Set("Dim5Relvnt", value); } }
        public BoYesNoEnum DistributionRuleRelevant { get { return YN("Dim1Relvnt"); } set { Set("Dim1Relvnt", value); } }
        public string LoadingFactorCode { get { return S("OcrCode"); } set { Set("OcrCode", value); } }
        public string LoadingFactorCode2 { get { return S("OcrCode2"); } set { Set("OcrCode2", value); } }
        public string LoadingFactorCode3 { get { return S("OcrCode3"); } set { Set("OcrCode3", value); } }
        public string LoadingFactorCode4 { get { return S("OcrCode4"); } set { Set("OcrCode4", value); } }
        public string LoadingFactorCode5 { get { return S("OcrCode5"); } set { Set("OcrCode5", value); } }
        public string Name { get { return S("AcctName"); } set { Set("AcctName", value); } }
        public string ProjectCode { get { return S("Project"); } set { Set("Project", value); } }
        public BoYesNoEnum ProjectRelevant { get { return YN("PrjRelvnt"); } set { Set("PrjRelvnt", value); } }
        public BoYesNoEnum Protected { get { return YN("Protected"); } set { Set("Protected", value); } }
    }

    public partial class Contacts
    {
        public BoActivities Activity { get { return E<BoActivities>("Action"); } set { Set("Action", value); } }
        public int ActivityType { get { return I("CntctType"); } set { Set("CntctType", value); } }
        public int AttachmentEntry { get { return I("AtcEntry"); } set { Set("AtcEntry", value); } }
        public string CardCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public int ClgCode { get { return I("ClgCode"); } set { Set("ClgCode", value); } }
        public BoYesNoEnum Closed { get { return YN("Closed"); } set { Set("Closed", value); } }
        public int ContactPersonCode { get { return I("CntctCode"); } set { Set("CntctCode", value); } }
        public string Details { get { return S("Details"); } set { Set("Details", value); } }
        public DateTime EndDuedate { get { return Dt("endDate"); } set { Set("endDate", value); } }
        public DateTime EndTime { get { return Dt("ENDTime"); } set { Set("ENDTime", value); } }
        public int HandledBy { get { return I("AttendUser"); } set { Set("AttendUser", value); } }
        public BoYesNoEnum Inactiveflag { get { return YN("inactive"); } set { Set("inactive", value); } }
        public string Notes { get { return S("Notes"); } set { Set("Notes", value); } }
        public BoYesNoEnum Personalflag { get { return YN("personal"); } set { Set("personal", value); } }
        public int PreviousActivityCode { get { return I("prevActvty"); } set { Set("prevActvty", value); } }
        public BoYesNoEnum Reminder { get { return YN("Reminder"); } set { Set("Reminder", value); } }
        public double ReminderPeriod { get { return Dbl("RemQty"); } set { Set("RemQty", value); } }
        public BoDurations ReminderType { get { return E<BoDurations>("RemType"); } set { Set("RemType", value); } }
        public DateTime StartDate { get { return Dt("Recontact"); } set { Set("Recontact", value); } }
        public DateTime StartTime { get { return Dt("BeginTime"); } set { Set("BeginTime", value); } }
        public int Subject { get { return I("CntctSbjct"); } set { Set("CntctSbjct", value); } }
    }

    public partial class EmployeeRolesInfo
    {
        public int EmployeeID { get { return GetInt("empID"); } set { Set("empID", value); } }
        public int RoleID { get { return GetInt("roleID"); } set { Set("roleID", value); } }
    }

    public partial class IActivity
    {
        public BoActivities Activity { get { return E<BoActivities>("Action"); } set { Set("Action", value); } }
        public int ActivityCode { get { return I("ClgCode"); } set { Set("ClgCode", value); } }
        public int ActivityType { get { return I("CntctType"); } set { Set("CntctType", value); } }
        public int AttachmentEntry { get { return I("AtcEntry"); } set { Set("AtcEntry", value); } }
        public string CardCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public int ClgCode { get { return I("ClgCode"); } set { Set("ClgCode", value); } }
        public BoYesNoEnum Closed { get { return YN("Closed"); } set { Set("Closed", value); } }
        public int ContactPersonCode { get { return I("CntctCode"); } set { Set("CntctCode", value); } }
        public string Details { get { return S("Details"); } set { Set("Details", value); } }
        public string DocEntry { get { return S("DocEntry"); } set { Set("DocEntry", value); } }
        public string DocTypeEx { get { return S("DocType"); } set { Set("DocType", value); } }
        public double Duration { get { return Dbl("Duration"); } set { Set("Duration", value); } }
        public BoDurations DurationType { get { return E<BoDurations>("DurType"); } set { Set("DurType", value); } }
        public DateTime EndDuedate { get { return Dt("endDate"); } set { Set("endDate", value); } }
        public DateTime EndTime { get { return Dt("ENDTime"); } set { Set("ENDTime", value); } }
        public int HandledBy { get { return I("AttendUser"); } set { Set("AttendUser", value); } }
        public int HandledByEmployee { get { return I("AttendEmpl"); } set { Set("AttendEmpl", value); } }
        public BoYesNoEnum Inactiveflag { get { return YN("inactive"); } set { Set("inactive", value); } }
        public int Location { get { return I("Location"); } set { Set("Location", value); } }
        public string Notes { get { return S("Notes"); } set { Set("Notes", value); } }
        public BoYesNoEnum Personalflag { get { return YN("personal"); } set { Set("personal", value); } }
        public int PreviousActivityCode { get { return I("prevActvty"); } set { Set("prevActvty", value); } }
        public BoMsgPriorities Priority { get { return E<BoMsgPriorities>("Priority"); } set { Set("Priority", value); } }
        public BoYesNoEnum Reminder { get { return YN("Reminder"); } set { Set("Reminder", value); } }
        public double ReminderPeriod { get { return Dbl("RemQty"); } set { Set("RemQty", value); } }
        public BoDurations ReminderType { get { return E<BoDurations>("RemType"); } set { Set("RemType", value); } }
        public DateTime StartDate { get { return Dt("Recontact"); } set { Set("Recontact", value); } }
        public DateTime StartTime { get { return Dt("BeginTime"); } set { Set("BeginTime", value); } }
        public int Subject { get { return I("CntctSbjct"); } set { Set("CntctSbjct", value); } }
    }

    public partial class IAddressExtension
    {
        public string BillToAddressType { get { return GetString("BillToAddressType"); } set { Set("BillToAddressType", value); } }
        public string BillToBlock { get { return GetString("BillToBlock"); } set { Set("BillToBlock", value); } }
        public string BillToBuilding { get { return GetString("BillToBuilding"); } set { Set("BillToBuilding", value); } }
        public string BillToCity { get { return GetString("BillToCity"); } set { Set("BillToCity", value); } }
        public string BillToCountry { get { return GetString("BillToCountry"); } set { Set("BillToCountry", value); } }
        public string BillToCounty { get { return GetString("BillToCounty"); } set { Set("BillToCounty", value); } }
        public string BillToState { get { return GetString("BillToState"); } set { Set("BillToState", value); } }
        public string BillToStreet { get { return GetString("BillToStreet"); } set { Set("BillToStreet", value); } }
        public string BillToStreetNo { get { return GetString("BillToStreetNo"); } set { Set("BillToStreetNo", value); } }
        public string BillToZipCode { get { return GetString("BillToZipCode"); } set { Set("BillToZipCode", value); } }
        public string ShipToAddressType { get { return GetString("ShipToAddressType"); } set { Set("ShipToAddressType", value); } }
        public string ShipToBlock { get { return GetString("ShipToBlock"); } set { Set("ShipToBlock", value); } }
        public string ShipToBuilding { get { return GetString("ShipToBuilding"); } set { Set("ShipToBuilding", value); } }
        public string ShipToCity { get { return GetString("ShipToCity"); } set { Set("ShipToCity", value); } }
        public string ShipToCountry { get { return GetString("ShipToCountry"); } set { Set("ShipToCountry", value); } }
        public string ShipToCounty { get { return GetString("ShipToCounty"); } set { Set("ShipToCounty", value); } }
        public string ShipToState { get { return GetString("ShipToState"); } set { Set("ShipToState", value); } }
        public string ShipToStreet { get { return GetString("ShipToStreet"); } set { Set("ShipToStreet", value); } }
        public string ShipToStreetNo { get { return GetString("ShipToStreetNo"); } set { Set("ShipToStreetNo", value); } }
        public string ShipToZipCode { get { return GetString("ShipToZipCode"); } set { Set("ShipToZipCode", value); } }
    }

    public partial class IBusinessPartners
    {
        public string AdditionalID { get { return S("AddID"); } set { Set("AddID", value); } }
        public string Address { get { return S("Address"); } set { Set("Address", value); } }
        public string AliasName { get { return S("AliasName"); } set { Set("AliasName", value); } }
        public BoYesNoEnum BackOrder { get { return YN("BackOrder"); } set { Set("BackOrder", value); } }
        public string BillToState { get { return S("State1"); } set { Set("State1", value); } }
        public BoYesNoEnum BlockDunning { get { return YN("BlockDunn"); } set { Set("BlockDunn", value); } }
        public string CardCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public string CardName { get { return S("CardName"); } set { Set("CardName", value); } }
        public BoCardTypes CardType { get { return E<BoCardTypes>("CardType", "CSL"); } set { Set("CardType", value, "CSL"); } }
        public string Cellular { get { return S("Cellular"); } set { Set("Cellular", value); } }
        public string ChannelBP { get { return S("ChannlBP"); } set { Set("ChannlBP", value); } }
        public BoYesNoEnum CollectionAuthorization { get { return YN("CollecAuth"); } set { Set("CollecAuth", value); } }
        public string Country { get { return S("Country"); } set { Set("Country", value); } }
        public double CreditLimit { get { return Dbl("CreditLine"); } set { Set("CreditLine", value); } }
        public string Currency { get { return S("Currency"); } set { Set("Currency", value); } }
        public string DebitorAccount { get { return S("DebPayAcct"); } set { Set("DebPayAcct", value); } }
        public int DefaultTechnician { get { return I("DfTcnician"); } set { Set("DfTcnician", value); } }
        public double DiscountPercent { get { return Dbl("Discount"); } set { Set("Discount", value); } }
        public string DownPaymentClearAct { get { return S("DpmClear"); } set { Set("DpmClear", value); } }
        public string DunningTerm { get { return S("DunTerm"); } set { Set("DunTerm", value); } }
        public DiscountGroupRelationsEnum EffectiveDiscount { get { return E<DiscountGroupRelationsEnum>("EffecPrice"); } set { Set("EffecPrice", value); } }
        public string EmailAddress { get { return S("E_Mail"); } set { Set("E_Mail", value); } }
        public string Fax { get { return S("Fax"); } set { Set("Fax", value); } }
        public string FederalTaxID { get { return S("LicTradNum"); } set { Set("LicTradNum", value); } }
        public BoYesNoEnum Frozen { get { return YN("frozenFor"); } set { Set("frozenFor", value); } }
        public int GroupCode { get { return I("GroupCode"); } set { Set("GroupCode", value); } }
        public string HouseBank { get { return S("HouseBank"); } set { Set("HouseBank", value); } }
        public string HouseBankAccount { get { return S("HousBnkAct"); } set { Set("HousBnkAct", value); } }
        public string HouseBankCountry { get { return S("HousBnkCry"); } set { Set("HousBnkCry", value); } }
        public string Indicator { get { return S("Indicator"); } set { Set("Indicator", value); } }
        public double IntrestRatePercent { get { return Dbl("IntrstRate"); } set { Set("IntrstRate", value); } }
        public int LanguageCode { get { return I("LangCode"); } set { Set("LangCode", value); } }
        public double MaxCommitment { get { return Dbl("DebtLine"); } set { Set("DebtLine", value); } }
        public string Notes { get { return S("Notes"); } set { Set("Notes", value); } }
        public BoYesNoEnum PartialDelivery { get { return YN("PartDelivr"); } set { Set("PartDelivr", value); } }
        public int PayTermsGrpCode { get { return I("GroupNum"); } set { Set("GroupNum", value); } }
        public string PeymentMethodCode { get { return S("PymCode"); } set { Set("PymCode", value); } }
        public string Phone1 { get { return S("Phone1"); } set { Set("Phone1", value); } }
        public string Phone2 { get { return S("Phone2"); } set { Set("Phone2", value); } }
        public int PriceListNum { get { return I("ListNum"); } set { Set("ListNum", value); } }
        public int Priority { get { return I("Priority"); } set { Set("Priority", value); } }
        public string ProjectCode { get { return S("ProjectCod"); } set { Set("ProjectCod", value); } }
        public int SalesPersonCode { get { return I("SlpCode"); } set { Set("SlpCode", value); } }
        public int Series { get { return I("Series"); } set { Set("Series", value); } }
        public int ShippingType { get { return I("ShipType"); } set { Set("ShipType", value); } }
        public BoYesNoEnum SinglePayment { get { return YN("SinglePaym"); } set { Set("SinglePaym", value); } }
        public int Territory { get { return I("Territory"); } set { Set("Territory", value); } }
        public BoYesNoEnum Valid { get { return YN("validFor"); } set { Set("validFor", value); } }
        public string VatGroup { get { return S("ECVatGroup"); } set { Set("ECVatGroup", value); } }
        public BoVatStatus VatLiable { get { return E<BoVatStatus>("VatStatus"); } set { Set("VatStatus", value); } }
        public string Website { get { return S("IntrntSite"); } set { Set("IntrntSite", value); } }
        public string ZipCode { get { return S("ZipCode"); } set { Set("ZipCode", value); } }
        public string City { get { return S("City"); } set { Set("City", value); } }
        public string MailAddress { get { return S("MailAddres"); } set { Set("MailAddres", value); } }
        public string MailCity { get { return S("MailCity"); } set { Set("MailCity", value); } }
        public string MailZipCode { get { return S("MailZipCod"); } set { Set("MailZipCod", value); } }
        public string BilltoDefault { get { return S("BillToDef"); } set { Set("BillToDef", value); } }
        public string ShipToDefault { get { return S("ShipToDef"); } set { Set("ShipToDef", value); } }
        public string ContactPerson { get { return S("CntctPrsn"); } set { Set("CntctPrsn", value); } }
    }

    public partial class IContactEmployees
    {
        public string Address { get { return GetString("Address"); } set { Set("Address", value); } }
        public string FirstName { get { return GetString("FirstName"); } set { Set("FirstName", value); } }
        public string LastName { get { return GetString("LastName"); } set { Set("LastName", value); } }
        public string Name { get { return GetString("Name"); } set { Set("Name", value); } }
        public string Position { get { return GetString("Position"); } set { Set("Position", value); } }
        public string Phone1 { get { return GetString("Tel1"); } set { Set("Tel1", value); } }
        public string Phone2 { get { return GetString("Tel2"); } set { Set("Tel2", value); } }
        public string MobilePhone { get { return GetString("Cellolar"); } set { Set("Cellolar", value); } }
        public string Fax { get { return GetString("Fax"); } set { Set("Fax", value); } }
        public string E_Mail { get { return GetString("E_MailL"); } set { Set("E_MailL", value); } }
        public string Title { get { return GetString("Title"); } set { Set("Title", value); } }
    }

    public partial class IDocument_Lines
    {
        public string AccountCode { get { return GetString("AcctCode"); } set { Set("AcctCode", value); } }
        public DateTime ActualDeliveryDate { get { return GetDate("ActualDeliveryDate"); } set { Set("ActualDeliveryDate", value); } }
        public string Address { get { return GetString("Address"); } set { Set("Address", value); } }
        public BoYesNoEnum BackOrder { get { return GetEnum<BoYesNoEnum>("BackOrder"); } set { SetEnum("BackOrder", value); } }
        public string BarCode { get { return GetString("BarCode"); } set { Set("BarCode", value); } }
        public int BaseEntry { get { return GetInt("BaseEntry"); } set { Set("BaseEntry", value); } }
        public int BaseLine { get { return GetInt("BaseLine"); } set { Set("BaseLine", value); } }
        public int BaseType { get { return GetInt("BaseType"); } set { Set("BaseType", value); } }
        public string CFOPCode { get { return GetString("CFOPCode"); } set { Set("CFOPCode", value); } }
        public string COGSAccountCode { get { return GetString("COGSAccountCode"); } set { Set("COGSAccountCode", value); } }
        public string COGSCostingCode { get { return GetString("COGSCostingCode"); } set { Set("COGSCostingCode", value); } }
        public string CSTCode { get { return GetString("CSTCode"); } set { Set("CSTCode", value); } }
        public string ChangeAssemlyBoMWarehouse { get { return GetString("ChangeAssemlyBoMWarehouse"); } set { Set("ChangeAssemlyBoMWarehouse", value); } }
        public double CommisionPercent { get { return GetDouble("CommisionPercent"); } set { Set("CommisionPercent", value); } }
        public BoYesNoEnum ConsumerSalesForecast { get { return GetEnum<BoYesNoEnum>("ConsumerSalesForecast"); } set { SetEnum("ConsumerSalesForecast", value); } }
        public double CorrInvAmountToDiffAcct { get { return GetDouble("CorrInvAmountToDiffAcct"); } set { Set("CorrInvAmountToDiffAcct", value); } }
        public double CorrInvAmountToStock { get { return GetDouble("CorrInvAmountToStock"); } set { Set("CorrInvAmountToStock", value); } }
        public BoCorInvItemStatus CorrectionInvoiceItem { get { return GetEnum<BoCorInvItemStatus>("CorrectionInvoiceItem"); } set { SetEnum("CorrectionInvoiceItem", value); } }
        public string CostingCode { get { return GetString("OcrCode"); } set { Set("OcrCode", value); } }
        public string CostingCode2 { get { return GetString("OcrCode2"); } set { Set("OcrCode2", value); } }
        public string CostingCode3 { get { return GetString("OcrCode3"); } set { Set("OcrCode3", value); } }
        public string CostingCode4 { get { return GetString("OcrCode4"); } set { Set("OcrCode4", value); } }
        public string CostingCode5 { get { return GetString("OcrCode5"); } set { Set("OcrCode5", value); } }
        public string CountryOrg { get { return GetString("CountryOrg"); } set { Set("CountryOrg", value); } }
        public string Currency { get { return GetString("Currency"); } set { Set("Currency", value); } }
        public BoYesNoEnum DeferredTax { get { return GetEnum<BoYesNoEnum>("DeferredTax"); } set { SetEnum("DeferredTax", value); } }
        public double DiscountPercent { get { return GetDouble("DiscPrcnt"); } set { Set("DiscPrcnt", value); } }
        public BoYesNoEnum DistributeExpense { get { return GetEnum<BoYesNoEnum>("DistributeExpense"); } set { SetEnum("DistributeExpense", value); } }
        public string ExLineNo { get { return GetString("ExLineNo"); } set { Set("ExLineNo", value); } }
        public double ExciseAmount { get { return GetDouble("ExciseAmount"); } set { Set("ExciseAmount", value); } }
        public double Factor1 { get { return GetDouble("Factor1"); } set { Set("Factor1", value); } }
        public double Factor2 { get { return GetDouble("Factor2"); } set { Set("Factor2", value); } }
        public double Factor3 { get { return GetDouble("Factor3"); } set { Set("Factor3", value); } }
        public double Factor4 { get { return GetDouble("Factor4"); } set { Set("Factor4", value); } }
        public string FreeText { get { return GetString("FreeText"); } set { Set("FreeText", value); } }
        public string FromWarehouseCode { get { return GetString("FromWhsCod"); } set { Set("FromWhsCod", value); } }
        public int GrossBase { get { return GetInt("GrossBase"); } set { Set("GrossBase", value); } }
        public double GrossBuyPrice { get { return GetDouble("GrossBuyPrice"); } set { Set("GrossBuyPrice", value); } }
        public double GrossProfitTotalBasePrice { get { return GetDouble("GrossProfitTotalBasePrice"); } set { Set("GrossProfitTotalBasePrice", value); } }
        public double Height1 { get { return GetDouble("Height1"); } set { Set("Height1", value); } }
        public double Height2 { get { return GetDouble("Height2"); } set { Set("Height2", value); } }
        public int Height2Unit { get { return GetInt("Height2Unit"); } set { Set("Height2Unit", value); } }
        public int Hight1Unit { get { return GetInt("Hight1Unit"); } set { Set("Hight1Unit", value); } }
        public string ItemCode { get { return GetString("ItemCode"); } set { Set("ItemCode", value); } }
        public string ItemDescription { get { return GetString("Dscription"); } set { Set("Dscription", value); } }
        public string ItemDetails { get { return GetString("ItemDetails"); } set { Set("ItemDetails", value); } }
        public double Lengh1 { get { return GetDouble("Lengh1"); } set { Set("Lengh1", value); } }
        public int Lengh1Unit { get { return GetInt("Lengh1Unit"); } set { Set("Lengh1Unit", value); } }
        public double Lengh2 { get { return GetDouble("Lengh2"); } set { Set("Lengh2", value); } }
        public int Lengh2Unit { get { return GetInt("Lengh2Unit"); } set { Set("Lengh2Unit", value); } }
        public int LineNum { get { return GetInt("LineNum"); } set { Set("LineNum", value); } }
        public BoStatus LineStatus { get { return GetEnum<BoStatus>("LineStatus", "OCPD"); } set { SetEnum("LineStatus", value, "OCPD"); } }
        public double LineTotal { get { return GetDouble("LineTotal"); } set { Set("LineTotal", value); } }
        public BoDocLineType LineType { get { return GetEnum<BoDocLineType>("LineType", "RT"); } set { SetEnum("LineType", value, "RT"); } }
        public int LocationCode { get { return GetInt("LocationCode"); } set { Set("LocationCode", value); } }
        public string MeasureUnit { get { return GetString("MeasureUnit"); } set { Set("MeasureUnit", value); } }
        public double Price { get { return GetDouble("Price"); } set { Set("Price", value); } }
        public double PriceAfterVAT { get { return GetDouble("PriceAfterVAT"); } set { Set("PriceAfterVAT", value); } }
        public string ProjectCode { get { return GetString("Project"); } set { Set("Project", value); } }
        public double Quantity { get { return GetDouble("Quantity"); } set { Set("Quantity", value); } }
        public double Rate { get { return GetDouble("Rate"); } set { Set("Rate", value); } }
        public double RowTotalFC { get { return GetDouble("TotalFrgn"); } set { Set("TotalFrgn", value); } }
        public string SWW { get { return GetString("SWW"); } set { Set("SWW", value); } }
        public int SalesPersonCode { get { return GetInt("SlpCode"); } set { Set("SlpCode", value); } }
        public string SerialNum { get { return GetString("SerialNum"); } set { Set("SerialNum", value); } }
        public DateTime ShipDate { get { return GetDate("ShipDate"); } set { Set("ShipDate", value); } }
        public string ShipToCode { get { return GetString("ShipToCode"); } set { Set("ShipToCode", value); } }
        public int ShippingMethod { get { return GetInt("TrnsCode"); } set { Set("TrnsCode", value); } }
        public string SupplierCatNum { get { return GetString("SupplierCatNum"); } set { Set("SupplierCatNum", value); } }
        public string TaxCode { get { return GetString("TaxCode"); } set { Set("TaxCode", value); } }
        public BoYesNoEnum TaxLiable { get { return GetEnum<BoYesNoEnum>("TaxLiable"); } set { SetEnum("TaxLiable", value); } }
        public BoYesNoEnum TaxOnly { get { return GetEnum<BoYesNoEnum>("TaxOnly"); } set { SetEnum("TaxOnly", value); } }
        public double TaxPercentagePerRow { get { return GetDouble("VatPrcnt"); } set { Set("VatPrcnt", value); } }
        public BoTaxTypes TaxType { get { return GetEnum<BoTaxTypes>("TaxType", "YNU"); } set { SetEnum("TaxType", value, "YNU"); } }
        public BoTransactionTypeEnum TransactionType { get { return GetEnum<BoTransactionTypeEnum>("TransactionType"); } set { SetEnum("TransactionType", value); } }
        public double UnitPrice { get { return GetDouble("PriceBefDi"); } set { Set("PriceBefDi", value); } }
        public double UnitsOfMeasurment { get { return GetDouble("UnitsOfMeasurment"); } set { Set("UnitsOfMeasurment", value); } }
        public string Usage { get { return GetString("Usage"); } set { Set("Usage", value); } }
        public BoYesNoEnum UseBaseUnits { get { return GetEnum<BoYesNoEnum>("UseBaseUnits"); } set { SetEnum("UseBaseUnits", value); } }
        public string VatGroup { get { return GetString("VatGroup"); } set { Set("VatGroup", value); } }
        public string VendorNum { get { return GetString("VendorNum"); } set { Set("VendorNum", value); } }
        public double Volume { get { return GetDouble("Volume"); } set { Set("Volume", value); } }
        public int VolumeUnit { get { return GetInt("VolumeUnit"); } set { Set("VolumeUnit", value); } }
        public BoYesNoEnum WTLiable { get { return GetEnum<BoYesNoEnum>("WTLiable"); } set { SetEnum("WTLiable", value); } }
        public string WarehouseCode { get { return GetString("WhsCode"); } set { Set("WhsCode", value); } }
        public double Weight1 { get { return GetDouble("Weight1"); } set { Set("Weight1", value); } }
        public int Weight1Unit { get { return GetInt("Weight1Unit"); } set { Set("Weight1Unit", value); } }
        public double Weight2 { get { return GetDouble("Weight2"); } set { Set("Weight2", value); } }
        public int Weight2Unit { get { return GetInt("Weight2Unit"); } set { Set("Weight2Unit", value); } }
        public double Width1 { get { return GetDouble("Width1"); } set { Set("Width1", value); } }
        public int Width1Unit { get { return GetInt("Width1Unit"); } set { Set("Width1Unit", value); } }
        public double Width2 { get { return GetDouble("Width2"); } set { Set("Width2", value); } }
        public int Width2Unit { get { return GetInt("Width2Unit"); } set { Set("Width2Unit", value); } }
        public DateTime RequiredDate { get { return GetDate("PQTReqDate"); } set { Set("PQTReqDate", value); } }
        public double RemainingOpenQuantity { get { return GetDouble("OpenQty"); } set { Set("OpenQty", value); } }
    }

    public partial class IDocuments
    {
        public string Address { get { return S("Address"); } set { Set("Address", value); } }
        public string Address2 { get { return S("Address2"); } set { Set("Address2", value); } }
        public string AgentCode { get { return S("AgentCode"); } set { Set("AgentCode", value); } }
        public BoYesNoEnum ApplyTaxOnFirstInstallment { get { return YN("ApplyTaxOnFirstInstallment"); } set { Set("ApplyTaxOnFirstInstallment", value); } }
        public BoYesNoEnum ArchiveNonremovableSalesQuotation { get { return YN("ArchiveNonremovableSalesQuotation"); } set { Set("ArchiveNonremovableSalesQuotation", value); } }
        public string BPChannelCode { get { return S("BPChannelCode"); } set { Set("BPChannelCode", value); } }
        public int BPChannelContact { get { return I("BPChannelContact"); } set { Set("BPChannelContact", value); } }
        public int BPL_IDAssignedToInvoice { get { return I("BPL_IDAssignedToInvoice"); } set { Set("BPL_IDAssignedToInvoice", value); } }
        public BoYesNoEnum BlockDunning { get { return YN("BlockDunning"); } set { Set("BlockDunning", value); } }
        public string Box1099 { get { return S("Box1099"); } set { Set("Box1099", value); } }
        public DateTime CancelDate { get { return Dt("CancelDate"); } set { Set("CancelDate", value); } }
        public string CardCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public string CardName { get { return S("CardName"); } set { Set("CardName", value); } }
        public string CentralBankIndicator { get { return S("CentralBankIndicator"); } set { Set("CentralBankIndicator", value); } }
        public DateTime ClosingDate { get { return Dt("ClosingDate"); } set { Set("ClosingDate", value); } }
        public string ClosingRemarks { get { return S("ClosingRemarks"); } set { Set("ClosingRemarks", value); } }
        public string Comments { get { return S("Comments"); } set { Set("Comments", value); } }
        public BoYesNoEnum Confirmed { get { return YN("Confirmed"); } set { Set("Confirmed", value); } }
        public int ContactPersonCode { get { return I("CntctCode"); } set { Set("CntctCode", value); } }
        public string ControlAccount { get { return S("ControlAccount"); } set { Set("ControlAccount", value); } }
        public BoYesNoEnum DeferredTax { get { return YN("DeferredTax"); } set { Set("DeferredTax", value); } }
        public double DiscountPercent { get { return Dbl("DiscPrcnt"); } set { Set("DiscPrcnt", value); } }
        public string DocCurrency { get { return S("DocCur"); } set { Set("DocCur", value); } }
        public DateTime DocDate { get { return Dt("DocDate"); } set { Set("DocDate", value); } }
        public DateTime DocDueDate { get { return Dt("DocDueDate"); } set { Set("DocDueDate", value); } }
        /// <summary>
        /// This stub lets DocEntry be set, unlike the DI API, where Documents.DocEntry is read-only
        /// and the key comes from the company database when the document is added.
        /// </summary>
        public int DocEntry { get { return I("DocEntry"); } set { Set("DocEntry", value); } }
        public int DocNum { get { return I("DocNum"); } set { Set("DocNum", value); } }
        public BoObjectTypes DocObjectCode { get { return E<BoObjectTypes>("ObjType"); } set { Set("ObjType", value); } }
        public string DocObjectCodeEx { get { return S("ObjType"); } set { Set("ObjType", value); } }
        public double DocRate { get { return Dbl("DocRate"); } set { Set("DocRate", value); } }
        public DateTime DocTime { get { return Dt("DocTime"); } set { Set("DocTime", value); } }
        public double DocTotal { get { return Dbl("DocTotal"); } set { Set("DocTotal", value); } }
        public double DocTotalFc { get { return Dbl("DocTotalFC"); } set { Set("DocTotalFC", value); } }
        public BoDocumentTypes DocType { get { return E<BoDocumentTypes>("DocType", "IS"); } set { Set("DocType", value, "IS"); } }
        public int DocumentsOwner { get { return I("OwnerCode"); } set { Set("OwnerCode", value); } }
        public double DownPaymentAmount { get { return Dbl("DownPaymentAmount"); } set { Set("DownPaymentAmount", value); } }
        public double DownPaymentAmountFC { get { return Dbl("DownPaymentAmountFC"); } set { Set("DownPaymentAmountFC", value); } }
        public double DownPaymentAmountSC { get { return Dbl("DownPaymentAmountSC"); } set { Set("DownPaymentAmountSC", value); } }
        public double DownPaymentPercentage { get { return Dbl("DownPaymentPercentage"); } set { Set("DownPaymentPercentage", value); } }
        public DownPaymentTypeEnum DownPaymentType { get { return E<DownPaymentTypeEnum>("DownPaymentType"); } set { Set("DownPaymentType", value); } }
        public DateTime ExemptionValidityDateFrom { get { return Dt("ExemptionValidityDateFrom"); } set { Set("ExemptionValidityDateFrom", value); } }
        public DateTime ExemptionValidityDateTo { get { return Dt("ExemptionValidityDateTo"); } set { Set("ExemptionValidityDateTo", value); } }
        public string ExternalCorrectedDocNum { get { return S("ExternalCorrectedDocNum"); } set { Set("ExternalCorrectedDocNum", value); } }
        public string FederalTaxID { get { return S("FederalTaxID"); } set { Set("FederalTaxID", value); } }
        public int FolioNumber { get { return I("FolioNumber"); } set { Set("FolioNumber", value); } }
        public string FolioPrefixString { get { return S("FolioPrefixString"); } set { Set("FolioPrefixString", value); } }
        public int Form1099 { get { return I("Form1099"); } set { Set("Form1099", value); } }
        public int GTSChecker { get { return I("GTSChecker"); } set { Set("GTSChecker", value); } }
        public int GTSPayee { get { return I("GTSPayee"); } set { Set("GTSPayee", value); } }
        public BoYesNoEnum HandWritten { get { return YN("Handwrtten"); } set { Set("Handwrtten", value); } }
        public int ImportFileNum { get { return I("ImportFileNum"); } set { Set("ImportFileNum", value); } }
        public string Indicator { get { return S("Indicator"); } set { Set("Indicator", value); } }
        public BoYesNoEnum InsuranceOperation347 { get { return YN("InsuranceOperation347"); } set { Set("InsuranceOperation347", value); } }
        public BoYesNoEnum IsPayToBank { get { return YN("IsPayToBank"); } set { Set("IsPayToBank", value); } }
        public string JournalMemo { get { return S("JrnlMemo"); } set { Set("JrnlMemo", value); } }
        public int LanguageCode { get { return I("LanguageCode"); } set { Set("LanguageCode", value); } }
        public string ManualNumber { get { return S("ManualNumber"); } set { Set("ManualNumber", value); } }
        public BoYesNoEnum MaximumCashDiscount { get { return YN("MaximumCashDiscount"); } set { Set("MaximumCashDiscount", value); } }
        public string NumAtCard { get { return S("NumAtCard"); } set { Set("NumAtCard", value); } }
        public int NumberOfInstallments { get { return I("NumberOfInstallments"); } set { Set("NumberOfInstallments", value); } }
        public string OpeningRemarks { get { return S("OpeningRemarks"); } set { Set("OpeningRemarks", value); } }
        public BoYesNoEnum PartialSupply { get { return YN("PartialSupply"); } set { Set("PartialSupply", value); } }
        public string PayToBankAccountNo { get { return S("PayToBankAccountNo"); } set { Set("PayToBankAccountNo", value); } }
        public string PayToBankBranch { get { return S("PayToBankBranch"); } set { Set("PayToBankBranch", value); } }
        public string PayToBankCode { get { return S("PayToBankCode"); } set { Set("PayToBankCode", value); } }
        public string PayToBankCountry { get { return S("PayToBankCountry"); } set { Set("PayToBankCountry", value); } }
        public string PayToCode { get { return S("PayToCode"); } set { Set("PayToCode", value); } }
        public BoYesNoEnum PaymentBlock { get { return YN("PaymentBlock"); } set { Set("PaymentBlock", value); } }
        public int PaymentBlockEntry { get { return I("PaymentBlockEntry"); } set { Set("PaymentBlockEntry", value); } }
        public int PaymentGroupCode { get { return I("GroupNum"); } set { Set("GroupNum", value); } }
        public string PaymentMethod { get { return S("PaymentMethod"); } set { Set("PaymentMethod", value); } }
        public string PaymentReference { get { return S("PaymentReference"); } set { Set("PaymentReference", value); } }
        public BoYesNoEnum Pick { get { return YN("Pick"); } set { Set("Pick", value); } }
        public string PickRemark { get { return S("PickRemark"); } set { Set("PickRemark", value); } }
        public PrintStatusEnum Printed { get { return E<PrintStatusEnum>("Printed", "NYR"); } set { Set("Printed", value, "NYR"); } }
        public string Project { get { return S("Project"); } set { Set("Project", value); } }
        public string Reference1 { get { return S("Ref1"); } set { Set("Ref1", value); } }
        public string Reference2 { get { return S("Ref2"); } set { Set("Ref2", value); } }
        public DateTime RequriedDate { get { return Dt("RequriedDate"); } set { Set("RequriedDate", value); } }
        public BoYesNoEnum ReserveInvoice { get { return YN("ReserveInvoice"); } set { Set("ReserveInvoice", value); } }
        public BoYesNoEnum RevisionPo { get { return YN("RevisionPo"); } set { Set("RevisionPo", value); } }
        public BoYesNoEnum Rounding { get { return YN("Rounding"); } set { Set("Rounding", value); } }
        public double RoundingDiffAmount { get { return Dbl("RoundingDiffAmount"); } set { Set("RoundingDiffAmount", value); } }
        public int SalesPersonCode { get { return I("SlpCode"); } set { Set("SlpCode", value); } }
        public int SequenceCode { get { return I("SequenceCode"); } set { Set("SequenceCode", value); } }
        public string SequenceModel { get { return S("SequenceModel"); } set { Set("SequenceModel", value); } }
        public int SequenceSerial { get { return I("SequenceSerial"); } set { Set("SequenceSerial", value); } }
        public int Series { get { return I("Series"); } set { Set("Series", value); } }
        public string SeriesString { get { return S("SeriesString"); } set { Set("SeriesString", value); } }
        public double ServiceGrossProfitPercent { get { return Dbl("ServiceGrossProfitPercent"); } set { Set("ServiceGrossProfitPercent", value); } }
        public string ShipToCode { get { return S("ShipToCode"); } set { Set("ShipToCode", value); } }
        public BoYesNoEnum ShowSCN { get { return YN("ShowSCN"); } set { Set("ShowSCN", value); } }
        public string SubSeriesString { get { return S("SubSeriesString"); } set { Set("SubSeriesString", value); } }
        public BoDocSummaryTypes SummeryType { get { return E<BoDocSummaryTypes>("SummryType"); } set { Set("SummryType", value); } }
        public DateTime TaxDate { get { return Dt("TaxDate"); } set { Set("TaxDate", value); } }
        public string TaxExemptionLetterNum { get { return S("TaxExemptionLetterNum"); } set { Set("TaxExemptionLetterNum", value); } }
        public string TrackingNumber { get { return S("TrackNo"); } set { Set("TrackNo", value); } }
        public int TransportationCode { get { return I("TransportationCode"); } set { Set("TransportationCode", value); } }
        public BoYesNoEnum UseCorrectionVATGroup { get { return YN("UseCorrectionVATGroup"); } set { Set("UseCorrectionVATGroup", value); } }
        public BoYesNoEnum UseShpdGoodsAct { get { return YN("UseShpdGoodsAct"); } set { Set("UseShpdGoodsAct", value); } }
        public DateTime VatDate { get { return Dt("VatDate"); } set { Set("VatDate", value); } }
        public double VatPercent { get { return Dbl("VatPercent"); } set { Set("VatPercent", value); } }
    }

    public partial class IEmployeesInfo
    {
        public BoYesNoEnum Active { get { return YN("Active"); } set { Set("Active", value); } }
        public int Branch { get { return I("branch"); } set { Set("branch", value); } }
        public string CitizenshipCountryCode { get { return S("citizenshp"); } set { Set("citizenshp", value); } }
        public string CountryOfBirth { get { return S("brthCountr"); } set { Set("brthCountr", value); } }
        public int Department { get { return I("dept"); } set { Set("dept", value); } }
        public BoSalaryCostUnits EmployeeCostUnit { get { return E<BoSalaryCostUnits>("EmpCostUnt"); } set { Set("EmpCostUnt", value); } }
        public double EmployeeCosts { get { return Dbl("EmpCost"); } set { Set("EmpCost", value); } }
        public string EmployeeCostsCurrency { get { return S("EmpCostCur"); } set { Set("EmpCostCur", value); } }
        /// <summary>
        /// EmployeeID has a setter in this stub, while in the DI API EmployeesInfo.EmployeeID is
        /// read-only and assigned when the employee is added.
        /// </summary>
        public int EmployeeID { get { return I("empID"); } set { Set("empID", value); } }
        public string FirstName { get { return S("firstName"); } set { Set("firstName", value); } }
        public BoGenderTypes Gender { get { return E<BoGenderTypes>("sex"); } set { Set("sex", value); } }
        public string JobTitle { get { return S("jobTitle"); } set { Set("jobTitle", value); } }
        public string LastName { get { return S("lastName"); } set { Set("lastName", value); } }
        public int Manager { get { return I("manager"); } set { Set("manager", value); } }
        public BoMeritalStatuses MartialStatus { get { return E<BoMeritalStatuses>("martStatus"); } set { Set("martStatus", value); } }
        public string MiddleName { get { return S("middleName"); } set { Set("middleName", value); } }
        public int Position { get { return I("position"); } set { Set("position", value); } }
        public double Salary { get { return Dbl("salary"); } set { Set("salary", value); } }
        public string SalaryCurrency { get { return S("salaryCurr"); } set { Set("salaryCurr", value); } }
        public BoSalaryCostUnits SalaryUnit { get { return E<BoSalaryCostUnits>("salaryUnit"); } set { Set("salaryUnit", value); } }
        public DateTime StartDate { get { return Dt("startDate"); } set { Set("startDate", value); } }
        public int StatusCode { get { return I("status"); } set { Set("status", value); } }
        public DateTime TerminationDate { get { return Dt("termDate"); } set { Set("termDate", value); } }
        public int TreminationReason { get { return I("termReason"); } set { Set("termReason", value); } }
    }

    public partial class IItemGroups
    {
        public string CostAccount { get { return S("CostAccount"); } set { Set("CostAccount", value); } }
        public string DecreaseGLAccount { get { return S("DecreaseGLAccount"); } set { Set("DecreaseGLAccount", value); } }
        public string DecreasingAccount { get { return S("DecreasingAccount"); } set { Set("DecreasingAccount", value); } }
        public int DefaultUoMGroup { get { return I("UgpEntry"); } set { Set("UgpEntry", value); } }
        public string EUExpensesAccount { get { return S("EUExpensesAccount"); } set { Set("EUExpensesAccount", value); } }
        public string EURevenuesAccount { get { return S("EURevenuesAccount"); } set { Set("EURevenuesAccount", value); } }
        public string ExchangeRateDifferencesAccount { get { return S("ExchangeRateDifferencesAccount"); } set { Set("ExchangeRateDifferencesAccount", value); } }
        public string ExpenseClearingAct { get { return S("ExpenseClearingAct"); } set { Set("ExpenseClearingAct", value); } }
        public string ExpensesAccount { get { return S("ExpensesAccount"); } set { Set("ExpensesAccount", value); } }
        public string ForeignExpensesAccount { get { return S("ForeignExpensesAccount"); } set { Set("ForeignExpensesAccount", value); } }
        public string ForeignRevenuesAccount { get { return S("ForeignRevenuesAccount"); } set { Set("ForeignRevenuesAccount", value); } }
        public string GoodsClearingAccount { get { return S("GoodsClearingAccount"); } set { Set("GoodsClearingAccount", value); } }
        public string GroupName { get { return S("ItmsGrpNam"); } set { Set("ItmsGrpNam", value); } }
        public string IncreaseGLAccount { get { return S("IncreaseGLAccount"); } set { Set("IncreaseGLAccount", value); } }
        public string IncreasingAccount { get { return S("IncreasingAccount"); } set { Set("IncreasingAccount", value); } }
        public string InventoryAccount { get { return S("InventoryAccount"); } set { Set("InventoryAccount", value); } }
        public BoInventorySystem InventorySystem { get { return E<BoInventorySystem>("InvntSys"); } set { Set("InvntSys", value); } }
        public int LeadTime { get { return I("LeadTime"); } set { Set("LeadTime", value); } }
        public double MinimumOrderQuantity { get { return Dbl("MinOrdrQty"); } set { Set("MinOrdrQty", value); } }
        public int OrderInterval { get { return I("OrdrIntrvl"); } set { Set("OrdrIntrvl", value); } }
        public double OrderMultiple { get { return Dbl("OrdrMulti"); } set { Set("OrdrMulti", value); } }
        public BoPlanningSystem PlanningSystem { get { return E<BoPlanningSystem>("PlaningSys"); } set { Set("PlaningSys", value); } }
        public string PriceDifferencesAccount { get { return S("PriceDifferencesAccount"); } set { Set("PriceDifferencesAccount", value); } }
        public BoProcurementMethod ProcurementMethod { get { return E<BoProcurementMethod>("PrcrmntMtd"); } set { Set("PrcrmntMtd", value); } }
        public string ReturningAccount { get { return S("ReturningAccount"); } set { Set("ReturningAccount", value); } }
        public string RevenuesAccount { get { return S("RevenuesAccount"); } set { Set("RevenuesAccount", value); } }
        public int ToleranceDays { get { return I("ToleranDay"); } set { Set("ToleranDay", value); } }
        public string TransfersAccount { get { return S("TransfersAccount"); } set { Set("TransfersAccount", value); } }
        public string VarianceAccount { get { return S("VarianceAccount"); } set { Set("VarianceAccount", value); } }
        public string WIPMaterialAccount { get { return S("WIPMaterialAccount"); } set { Set("WIPMaterialAccount", value); } }
        public string WIPMaterialVarianceAccount { get { return S("WIPMaterialVarianceAccount"); } set { Set("WIPMaterialVarianceAccount", value); } }
    }

    public partial class IItemWarehouseInfo
    {
        public string CostAccount { get { return GetString("CostAccount"); } set { Set("CostAccount", value); } }
        public string DecreasingAccount { get { return GetString("DecreasingAccount"); } set { Set("DecreasingAccount", value); } }
        public string EUExpensesAccount { get { return GetString("EUExpensesAccount"); } set { Set("EUExpensesAccount", value); } }
        public string EURevenuesAccount { get { return GetString("EURevenuesAccount"); } set { Set("EURevenuesAccount", value); } }
        public string ExpenseClearingAct { get { return GetString("ExpenseClearingAct"); } set { Set("ExpenseClearingAct", value); } }
        public string ExpensesAccount { get { return GetString("ExpensesAccount"); } set { Set("ExpensesAccount", value); } }
        public string ForeignExpensAcc { get { return GetString("ForeignExpensAcc"); } set { Set("ForeignExpensAcc", value); } }
        public string ForeignRevenueAcc { get { return GetString("ForeignRevenueAcc"); } set { Set("ForeignRevenueAcc", value); } }
        public string IncreasingAccount { get { return GetString("IncreasingAccount"); } set { Set("IncreasingAccount", value); } }
        public string InventoryAccount { get { return GetString("InventoryAccount"); } set { Set("InventoryAccount", value); } }
        public string PriceDifferenceAcc { get { return GetString("PriceDifferenceAcc"); } set { Set("PriceDifferenceAcc", value); } }
        public string ReturningAccount { get { return GetString("ReturningAccount"); } set { Set("ReturningAccount", value); } }
        public string RevenuesAccount { get { return GetString("RevenuesAccount"); } set { Set("RevenuesAccount", value); } }
        public string TransferAccount { get { return GetString("TransferAccount"); } set { Set("TransferAccount", value); } }
        public string VarienceAccount { get { return GetString("VarienceAccount"); } set { Set("VarienceAccount", value); } }
        public string WarehouseCode { get { return GetString("WhsCode"); } set { Set("WhsCode", value); } }
    }

    public partial class IItems
    {
        public BoYesNoEnum AssetItem { get { return YN("AssetItem"); } set { Set("AssetItem", value); } }
        public double AvgStdPrice { get { return Dbl("AvgPrice"); } set { Set("AvgPrice", value); } }
        public string BarCode { get { return S("CodeBars"); } set { Set("CodeBars", value); } }
        public BoInventorySystem CostAccountingMethod { get { return E<BoInventorySystem>("EvalSystem"); } set { Set("EvalSystem", value); } }
        public int CustomsGroupCode { get { return I("CstGrpCode"); } set { Set("CstGrpCode", value); } }
        public string DefaultWarehouse { get { return S("DfltWH"); } set { Set("DfltWH", value); } }
        public string Description { get { return S("UserText"); } set { Set("UserText", value); } }
        public double DesiredInventory { get { return Dbl("ReorderQty"); } set { Set("ReorderQty", value); } }
        public BoYesNoEnum Frozen { get { return YN("frozenFor"); } set { Set("frozenFor", value); } }
        public BoGLMethods GLMethod { get { return E<BoGLMethods>("GlMethod", "WCL"); } set { Set("GlMethod", value, "WCL"); } }
        public BoYesNoEnum InventoryItem { get { return YN("InvntItem"); } set { Set("InvntItem", value); } }
        public string InventoryUOM { get { return S("InvntryUom"); } set { Set("InvntryUom", value); } }
        public BoYesNoEnum IsPhantom { get { return YN("Phantom"); } set { Set("Phantom", value); } }
        public BoIssueMethod IssueMethod { get { return E<BoIssueMethod>("IssueMthd"); } set { Set("IssueMthd", value); } }
        public string ItemCode { get { return S("ItemCode"); } set { Set("ItemCode", value); } }
        public string ItemName { get { return S("ItemName"); } set { Set("ItemName", value); } }
        public ItemTypeEnum ItemType { get { return E<ItemTypeEnum>("ItemType"); } set { Set("ItemType", value); } }
        public int ItemsGroupCode { get { return I("ItmsGrpCod"); } set { Set("ItmsGrpCod", value); } }
        public int LeadTime { get { return I("LeadTime"); } set { Set("LeadTime", value); } }
        public string Mainsupplier { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public BoYesNoEnum ManageStockByWarehouse { get { return YN("ByWh"); } set { Set("ByWh", value); } }
        public int Manufacturer { get { return I("FirmCode"); } set { Set("FirmCode", value); } }
        public double MaxInventory { get { return Dbl("MaxLevel"); } set { Set("MaxLevel", value); } }
        public double MinInventory { get { return Dbl("MinLevel"); } set { Set("MinLevel", value); } }
        public double MinOrderQuantity { get { return Dbl("MinOrdrQty"); } set { Set("MinOrdrQty", value); } }
        public string OrderIntervals { get { return S("OrdrIntrvl"); } set { Set("OrdrIntrvl", value); } }
        public double OrderMultiple { get { return Dbl("OrdrMulti"); } set { Set("OrdrMulti", value); } }
        public BoPlanningSystem PlanningSystem { get { return E<BoPlanningSystem>("PlaningSys"); } set { Set("PlaningSys", value); } }
        public BoProcurementMethod ProcurementMethod { get { return E<BoProcurementMethod>("PrcrmntMtd"); } set { Set("PrcrmntMtd", value); } }
        public double PurchaseFactor1 { get { return Dbl("PurFactor1"); } set { Set("PurFactor1", value); } }
        public double PurchaseFactor2 { get { return Dbl("PurFactor2"); } set { Set("PurFactor2", value); } }
        public double PurchaseFactor3 { get { return Dbl("PurFactor3"); } set { Set("PurFactor3", value); } }
        public double PurchaseFactor4 { get { return Dbl("PurFactor4"); } set { Set("PurFactor4", value); } }
        public int PurchaseHeightUnit { get { return I("BHght1Unit"); } set { Set("BHght1Unit", value); } }
        public BoYesNoEnum PurchaseItem { get { return YN("PrchseItem"); } set { Set("PrchseItem", value); } }
        public double PurchaseItemsPerUnit { get { return Dbl("NumInBuy"); } set { Set("NumInBuy", value); } }
        public int PurchaseLengthUnit { get { return I("BLen1Unit"); } set { Set("BLen1Unit", value); } }
        public string PurchasePackagingUnit { get { return S("PurPackMsr"); } set { Set("PurPackMsr", value); } }
        public double PurchaseQtyPerPackUnit { get { return Dbl("PurPackUn"); } set { Set("PurPackUn", value); } }
        public string PurchaseUnit { get { return S("BuyUnitMsr"); } set { Set("BuyUnitMsr", value); } }
        public double PurchaseUnitHeight { get { return Dbl("BHeight1"); } set { Set("BHeight1", value); } }
        public double PurchaseUnitLength { get { return Dbl("BLength1"); } set { Set("BLength1", value); } }
        public double PurchaseUnitWeight { get { return Dbl("BWeight1"); } set { Set("BWeight1", value); } }
        public double PurchaseUnitWidth { get { return Dbl("BWidth1"); } set { Set("BWidth1", value); } }
        public string PurchaseVATGroup { get { return S("VatGroupPu"); } set { Set("VatGroupPu", value); } }
        public int PurchaseWeightUnit { get { return I("BWght1Unit"); } set { Set("BWght1Unit", value); } }
        public int PurchaseWidthUnit { get { return I("BWdth1Unit"); } set { Set("BWdth1Unit", value); } }
        public double SalesFactor1 { get { return Dbl("SalFactor1"); } set { Set("SalFactor1", value); } }
        public double SalesFactor2 { get { return Dbl("SalFactor2"); } set { Set("SalFactor2", value); } }
        public double SalesFactor3 { get { return Dbl("SalFactor3"); } set { Set("SalFactor3", value); } }
        public double SalesFactor4 { get { return Dbl("SalFactor4"); } set { Set("SalFactor4", value); } }
        public int SalesHeightUnit { get { return I("SHght1Unit"); } set { Set("SHght1Unit", value); } }
        public BoYesNoEnum SalesItem { get { return YN("SellItem"); } set { Set("SellItem", value); } }
        public double SalesItemsPerUnit { get { return Dbl("NumInSale"); } set { Set("NumInSale", value); } }
        public int SalesLengthUnit { get { return I("SLen1Unit"); } set { Set("SLen1Unit", value); } }
        public string SalesPackagingUnit { get { return S("SalPackMsr"); } set { Set("SalPackMsr", value); } }
        public double SalesQtyPerPackUnit { get { return Dbl("SalPackUn"); } set { Set("SalPackUn", value); } }
        public string SalesUnit { get { return S("SalUnitMsr"); } set { Set("SalUnitMsr", value); } }
        public double SalesUnitHeight { get { return Dbl("SHeight1"); } set { Set("SHeight1", value); } }
        public double SalesUnitLength { get { return Dbl("SLength1"); } set { Set("SLength1", value); } }
        public double SalesUnitWeight { get { return Dbl("SWeight1"); } set { Set("SWeight1", value); } }
        public double SalesUnitWidth { get { return Dbl("SWidth1"); } set { Set("SWidth1", value); } }
        public string SalesVATGroup { get { return S("VatGourpSa"); } set { Set("VatGourpSa", value); } }
        public int SalesWeightUnit { get { return I("SWght1Unit"); } set { Set("SWght1Unit", value); } }
        public int SalesWidthUnit { get { return I("SWdth1Unit"); } set { Set("SWdth1Unit", value); } }
        public int Series { get { return I("Series"); } set { Set("Series", value); } }
        public int ShipType { get { return I("ShipType"); } set { Set("ShipType", value); } }
        public string SupplierCatalogNo { get { return S("SuppCatNum"); } set { Set("SuppCatNum", value); } }
        public BoTaxTypes TaxType { get { return E<BoTaxTypes>("TaxType", "YNU"); } set { Set("TaxType", value, "YNU"); } }
        public BoYesNoEnum Valid { get { return YN("validFor"); } set { Set("validFor", value); } }
    }

    public partial class IItems_Prices
    {
        public string Currency { get { return GetString("Currency"); } set { Set("Currency", value); } }
        public double Price { get { return GetDouble("Price"); } set { Set("Price", value); } }
        public int PriceList { get { return GetInt("PriceList"); } set { Set("PriceList", value); } }
    }

    public partial class IProductionOrders
    {
        /// <summary>
        /// AbsoluteEntry has a setter in this stub, while in the DI API
        /// ProductionOrders.AbsoluteEntry is read-only and assigned when the order is added.
        /// </summary>
        public int AbsoluteEntry { get { return I("DocEntry"); } set { Set("DocEntry", value); } }
        public string CustomerCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public string DistributionRule { get { return S("OcrCode"); } set { Set("OcrCode", value); } }
        public string DistributionRule2 { get { return S("OcrCode2"); } set { Set("OcrCode2", value); } }
        public string DistributionRule3 { get { return S("OcrCode3"); } set { Set("OcrCode3", value); } }
        public string DistributionRule4 { get { return S("OcrCode4"); } set { Set("OcrCode4", value); } }
        public string DistributionRule5 { get { return S("OcrCode5"); } set { Set("OcrCode5", value); } }
        public int DocumentNumber { get { return I("DocNum"); } set { Set("DocNum", value); } }
        public DateTime DueDate { get { return Dt("DueDate"); } set { Set("DueDate", value); } }
        public string ItemNo { get { return S("ItemCode"); } set { Set("ItemCode", value); } }
        public double PlannedQuantity { get { return Dbl("PlannedQty"); } set { Set("PlannedQty", value); } }
        public BoProductionOrderOriginEnum ProductionOrderOrigin { get { return E<BoProductionOrderOriginEnum>("OriginType"); } set { Set("OriginType", value); } }
        public int ProductionOrderOriginEntry { get { return I("OriginAbs"); } set { Set("OriginAbs", value); } }
        public BoProductionOrderStatusEnum ProductionOrderStatus { get { return E<BoProductionOrderStatusEnum>("Status", "PRLC"); } set { Set("Status", value, "PRLC"); } }
        public string Project { get { return S("Project"); } set { Set("Project", value); } }
        public string Remarks { get { return S("Comments"); } set { Set("Comments", value); } }
        public string Warehouse { get { return S("Warehouse"); } set { Set("Warehouse", value); } }
        public DateTime PostingDate { get { return Dt("PostDate"); } set { Set("PostDate", value); } }
        public DateTime StartDate { get { return Dt("StartDate"); } set { Set("StartDate", value); } }
    }

    public partial class IServiceCalls
    {
        public int AssigneeCode { get { return I("assignee"); } set { Set("assignee", value); } }
        public BoYesNoEnum BelongsToAQueue { get { return YN("BelongsToAQueue"); } set { Set("BelongsToAQueue", value); } }
        public int CallType { get { return I("callType"); } set { Set("callType", value); } }
        public string CustomerCode { get { return S("customer"); } set { Set("customer", value); } }
        public int Origin { get { return I("origin"); } set { Set("origin", value); } }
        public BoSvcCallPriorities Priority { get { return E<BoSvcCallPriorities>("priority"); } set { Set("priority", value); } }
        public int ProblemType { get { return I("problemTyp"); } set { Set("problemTyp", value); } }
        public string Queue { get { return S("Queue"); } set { Set("Queue", value); } }
        /// <summary>
        /// ServiceCallID can be written here, unlike the DI API, where ServiceCalls.ServiceCallID
        /// is read-only and assigned when the call is added.
        /// </summary>
        public int ServiceCallID { get { return I("callID"); } set { Set("callID", value); } }
        public int Status { get { return I("status"); } set { Set("status", value); } }
        public string Subject { get { return S("subject"); } set { Set("subject", value); } }
        public int TechnicianCode { get { return I("technician"); } set { Set("technician", value); } }
        public DateTime CreationDate { get { return Dt("createDate"); } set { Set("createDate", value); } }
        public DateTime CreationTime { get { return Dt("createTime"); } set { Set("createTime", value); } }
        public DateTime ClosingDate { get { return Dt("closeDate"); } set { Set("closeDate", value); } }
        public DateTime ClosingTime { get { return Dt("closeTime"); } set { Set("closeTime", value); } }
        public string Resolution { get { return S("resolution"); } set { Set("resolution", value); } }
    }

    public partial class IntrastatExtension
    {
        public int CommodityCode { get { return GetInt("ISCommCode"); } set { Set("ISCommCode", value); } }
        public string CountryOfOrigin { get { return GetString("ISOrigCty"); } set { Set("ISOrigCty", value); } }
        public int CustomsProcedure { get { return GetInt("ISCustProc"); } set { Set("ISCustProc", value); } }
        public string DomesticOrForeignID { get { return GetString("ISDomForID"); } set { Set("ISDomForID", value); } }
        public int ExportNatureOfTransaction { get { return GetInt("ISExpNatTr"); } set { Set("ISExpNatTr", value); } }
        public string ExportRegionCountry { get { return GetString("ISExpRgCty"); } set { Set("ISExpRgCty", value); } }
        public int ExportRegionState { get { return GetInt("ISExpRgSt"); } set { Set("ISExpRgSt", value); } }
        public int ExportStatisticalProcedure { get { return GetInt("ISExpStPr"); } set { Set("ISExpStPr", value); } }
        public double FactorOfSupplementaryUnit { get { return GetDouble("ISFactor"); } set { Set("ISFactor", value); } }
        public int ImportNatureOfTransaction { get { return GetInt("ISImpNatTr"); } set { Set("ISImpNatTr", value); } }
        public string ImportRegionCountry { get { return GetString("ISImpRgCty"); } set { Set("ISImpRgCty", value); } }
        public int ImportRegionState { get { return GetInt("ISImpRgSt"); } set { Set("ISImpRgSt", value); } }
        public int ImportStatisticalProcedure { get { return GetInt("ISImpStPr"); } set { Set("ISImpStPr", value); } }
        public int Incoterms { get { return GetInt("ISIncoterm"); } set { Set("ISIncoterm", value); } }
        public BoYesNoEnum IntrastatRelevant { get { return GetEnum<BoYesNoEnum>("ISRelevant"); } set { SetEnum("ISRelevant", value); } }
        public int NatureOfTransactions { get { return GetInt("ISNatTrans"); } set { Set("ISNatTrans", value); } }
        public int PortOfEntryOrExit { get { return GetInt("ISPortEnt"); } set { Set("ISPortEnt", value); } }
        public int StatisticalProcedure { get { return GetInt("ISStatProc"); } set { Set("ISStatProc", value); } }
        public int SupplementaryUnit { get { return GetInt("ISSuppUnit"); } set { Set("ISSuppUnit", value); } }
        public int TransportMode { get { return GetInt("ISTrnsMode"); } set { Set("ISTrnsMode", value); } }
        public BoYesNoEnum UseWeightInCalculation { get { return GetEnum<BoYesNoEnum>("ISUseWght"); } set { SetEnum("ISUseWght", value); } }
    }

    public partial class Messages
    {
        public int AttachmentEntry { get { return I("AtcEntry"); } set { Set("AtcEntry", value); } }
        public string MessageText { get { return S("UserText"); } set { Set("UserText", value); } }
        public BoMsgPriorities Priority { get { return E<BoMsgPriorities>("Priority"); } set { Set("Priority", value); } }
        public string Subject { get { return S("Subject"); } set { Set("Subject", value); } }
    }

    public partial class ProductionOrders_Lines
    {
        public string ItemNo { get { return GetString("ItemCode"); } set { Set("ItemCode", value); } }
        public int LineNumber { get { return GetInt("LineNum"); } }
        public double PlannedQuantity { get { return GetDouble("PlannedQty"); } set { Set("PlannedQty", value); } }
    }

    public partial class SalesOpportunities
    {
        public int SalesPerson { get { return I("SlpCode"); } set { Set("SlpCode", value); } }
    }

    public partial class SalesOpportunitiesLines
    {
        public int SalesPerson { get { return GetInt("SlpCode"); } set { Set("SlpCode", value); } }
        public BoSoStatus Status { get { return GetEnum<BoSoStatus>("Status", "OC"); } set { SetEnum("Status", value, "OC"); } }
    }

    public partial class StockTransfer
    {
        public string Comments { get { return S("Comments"); } set { Set("Comments", value); } }
        public DateTime DocDate { get { return Dt("DocDate"); } set { Set("DocDate", value); } }
        public BoObjectTypes DocObjectCode { get { return E<BoObjectTypes>("ObjType"); } set { Set("ObjType", value); } }
        public DateTime DueDate { get { return Dt("DocDueDate"); } set { Set("DocDueDate", value); } }
        public string FromWarehouse { get { return S("Filler"); } set { Set("Filler", value); } }
        public string ToWarehouse { get { return S("ToWhsCode"); } set { Set("ToWhsCode", value); } }
    }

    public partial class StockTransfer_Lines
    {
        public string FromWarehouseCode { get { return GetString("FromWhsCod"); } set { Set("FromWhsCod", value); } }
        public string ItemCode { get { return GetString("ItemCode"); } set { Set("ItemCode", value); } }
        public double Quantity { get { return GetDouble("Quantity"); } set { Set("Quantity", value); } }
        public string WarehouseCode { get { return GetString("WhsCode"); } set { Set("WhsCode", value); } }
    }

    public partial class UserPermissionTree
    {
        public BoYesNoEnum IsItem { get { return YN("IsItem"); } set { Set("IsItem", value); } }
        public string Name { get { return S("Name"); } set { Set("Name", value); } }
        public BoUPTOptions Options { get { return E<BoUPTOptions>("Options"); } set { Set("Options", value); } }
        public string ParentID { get { return S("ParentID"); } set { Set("ParentID", value); } }
        public string PermissionID { get { return S("PermId"); } set { Set("PermId", value); } }
    }

    public partial class Users
    {
        public BoYesNoEnum CashLimit { get { return YN("CashLimit"); } set { Set("CashLimit", value); } }
        public double MaxCashAmtForIncmngPayts { get { return Dbl("MaxCashSum"); } set { Set("MaxCashSum", value); } }
        public double MaxDiscountGeneral { get { return Dbl("Discount"); } set { Set("Discount", value); } }
        public double MaxDiscountPurchase { get { return Dbl("DscntPrcnt"); } set { Set("DscntPrcnt", value); } }
        public double MaxDiscountSales { get { return Dbl("DscntSales"); } set { Set("DscntSales", value); } }
        public BoYesNoEnum Superuser { get { return YN("SUPERUSER"); } set { Set("SUPERUSER", value); } }
        public string UserCode { get { return S("USER_CODE"); } set { Set("USER_CODE", value); } }
        public string UserName { get { return S("U_NAME"); } set { Set("U_NAME", value); } }
    }

    public partial class Warehouses
    {
        public string CostOfGoodsSold { get { return S("CostOfGoodsSold"); } set { Set("CostOfGoodsSold", value); } }
        public string DecreaseGLAccount { get { return S("DecreaseGLAccount"); } set { Set("DecreaseGLAccount", value); } }
        public string DecreasingAccount { get { return S("DecreasingAccount"); } set { Set("DecreasingAccount", value); } }
        public string EUExpensesAccount { get { return S("EUExpensesAccount"); } set { Set("EUExpensesAccount", value); } }
        public string EURevenuesAccount { get { return S("EURevenuesAccount"); } set { Set("EURevenuesAccount", value); } }
        public string ExchangeRateDifferencesAccount { get { return S("ExchangeRateDifferencesAccount"); } set { Set("ExchangeRateDifferencesAccount", value); } }
        public string ExpenseAccount { get { return S("ExpenseAccount"); } set { Set("ExpenseAccount", value); } }
        public string ExpensesClearingAccount { get { return S("ExpensesClearingAccount"); } set { Set("ExpensesClearingAccount", value); } }
        public string ForeignExpensesAccount { get { return S("ForeignExpensesAccount"); } set { Set("ForeignExpensesAccount", value); } }
        public string ForeignRevenuesAcc { get { return S("ForeignRevenuesAcc"); } set { Set("ForeignRevenuesAcc", value); } }
        public string GoodsClearingAcc { get { return S("GoodsClearingAcc"); } set { Set("GoodsClearingAcc", value); } }
        public string IncreaseGLAccount { get { return S("IncreaseGLAccount"); } set { Set("IncreaseGLAccount", value); } }
        public string IncreasingAcc { get { return S("IncreasingAcc"); } set { Set("IncreasingAcc", value); } }
        public string PriceDifferencesAccount { get { return S("PriceDifferencesAccount"); } set { Set("PriceDifferencesAccount", value); } }
        public string ReturningAccount { get { return S("ReturningAccount"); } set { Set("ReturningAccount", value); } }
        public string RevenuesAccount { get { return S("RevenuesAccount"); } set { Set("RevenuesAccount", value); } }
        public string StockAccount { get { return S("StockAccount"); } set { Set("StockAccount", value); } }
        public string TransfersAcc { get { return S("TransfersAcc"); } set { Set("TransfersAcc", value); } }
        public string VarianceAccount { get { return S("VarianceAccount"); } set { Set("VarianceAccount", value); } }
        public string WIPMaterialAccount { get { return S("WIPMaterialAccount"); } set { Set("WIPMaterialAccount", value); } }
        public string WIPMaterialVarianceAccount { get { return S("WIPMaterialVarianceAccount"); } set { Set("WIPMaterialVarianceAccount", value); } }
    }

    public partial class IBPAddresses
    {
        public string AddressName { get { return GetString("Address"); } set { Set("Address", value); } }
        public string Street { get { return GetString("Street"); } set { Set("Street", value); } }
        public string City { get { return GetString("City"); } set { Set("City", value); } }
        public string ZipCode { get { return GetString("ZipCode"); } set { Set("ZipCode", value); } }
        public string State { get { return GetString("State"); } set { Set("State", value); } }
        public string County { get { return GetString("County"); } set { Set("County", value); } }
        public string Country { get { return GetString("Country"); } set { Set("Country", value); } }
        public BoAddressType AddressType { get { return GetEnum<BoAddressType>("AdresType", "SB"); } set { SetEnum("AdresType", value, "SB"); } }
    }

    public partial class IDocumentsAdditionalExpenses
    {
        public int BaseDocEntry { get { return GetInt("BaseAbsEnt"); } set { Set("BaseAbsEnt", value); } }
        public int BaseDocLine { get { return GetInt("BaseLnNum"); } set { Set("BaseLnNum", value); } }
        public int BaseDocType { get { return GetInt("BaseType"); } set { Set("BaseType", value); } }
        public int ExpenseCode { get { return GetInt("ExpnsCode"); } set { Set("ExpnsCode", value); } }
        public int LineNum { get { return GetInt("LineNum"); } set { Set("LineNum", value); } }
    }

    public partial class BatchNumbers
    {
        public string BatchNumber { get { return GetString("BatchNum"); } set { Set("BatchNum", value); } }
        public int BaseLineNumber { get { return GetInt("BaseLinNum"); } set { Set("BaseLinNum", value); } }
        public double Quantity { get { return GetDouble("Quantity"); } set { Set("Quantity", value); } }
        public string Location { get { return GetString("Location"); } set { Set("Location", value); } }
    }

    public partial class SerialNumbers
    {
        public string InternalSerialNumber { get { return GetString("IntrSerial"); } set { Set("IntrSerial", value); } }
        public string ManufacturerSerialNumber { get { return GetString("SuppSerial"); } set { Set("SuppSerial", value); } }
        public int SystemSerialNumber { get { return GetInt("SysSerial"); } set { Set("SysSerial", value); } }
        public int BaseLineNumber { get { return GetInt("BaseLinNum"); } set { Set("BaseLinNum", value); } }
        public double Quantity { get { return GetDouble("Quantity"); } set { Set("Quantity", value); } }
        public string Location { get { return GetString("Location"); } set { Set("Location", value); } }
    }

    public partial class Payments
    {
        public string CardCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public DateTime DocDate { get { return Dt("DocDate"); } set { Set("DocDate", value); } }
        public DateTime DueDate { get { return Dt("DocDueDate"); } set { Set("DocDueDate", value); } }
        public DateTime TransferDate { get { return Dt("TrsfrDate"); } set { Set("TrsfrDate", value); } }
        public DateTime TaxDate { get { return Dt("TaxDate"); } set { Set("TaxDate", value); } }
        public double CashSum { get { return Dbl("CashSum"); } set { Set("CashSum", value); } }
        public double TransferSum { get { return Dbl("TrsfrSum"); } set { Set("TrsfrSum", value); } }
        public string CounterReference { get { return S("CounterRef"); } set { Set("CounterRef", value); } }
        /// <summary>
        /// DocEntry can be set here, unlike the DI API, where Payments.DocEntry is read-only and
        /// filled in when the payment is added.
        /// </summary>
        public int DocEntry { get { return I("DocEntry"); } set { Set("DocEntry", value); } }
        public int DocNum { get { return I("DocNum"); } set { Set("DocNum", value); } }
        public string Remarks { get { return S("Comments"); } set { Set("Comments", value); } }
        public BoYesNoEnum Cancelled { get { return YN("Canceled"); } set { Set("Canceled", value); } }
    }

    public partial class Payments_Invoices
    {
        public int DocEntry { get { return GetInt("DocEntry"); } set { Set("DocEntry", value); } }
        public double DiscountPercent { get { return GetDouble("Dcount"); } set { Set("Dcount", value); } }
        public double SumApplied { get { return GetDouble("SumApplied"); } set { Set("SumApplied", value); } }
        public BoRcptInvTypes InvoiceType { get { return GetEnum<BoRcptInvTypes>("InvType"); } set { SetEnum("InvType", value); } }
    }

    public partial class TeamMembers
    {
        public int EmployeeID { get { return GetInt("empID"); } set { Set("empID", value); } }
        public BoRoleInTeam RoleInTeam { get { return GetEnum<BoRoleInTeam>("roleInTeam"); } set { SetEnum("roleInTeam", value); } }
    }

    public partial class MultiLanguageTranslations
    {
        public string FieldAlias { get { return S("FieldAlias"); } set { Set("FieldAlias", value); } }
        public string PrimaryKeyofobject { get { return S("PK"); } set { Set("PK", value); } }
        public string TableName { get { return S("TableName"); } set { Set("TableName", value); } }
    }

    public partial class TranslationsInUserLanguages
    {
        public int LanguageCodeOfUserLanguage { get { return GetInt("LangCode"); } set { Set("LangCode", value); } }
        public string Translationscontent { get { return GetString("Trans"); } set { Set("Trans", value); } }
    }
}
