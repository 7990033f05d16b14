using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;

using SAPbobsCOM;

using SBO.ID;

namespace SBO.ID
{
 /// <summary>
 /// Holds no state. The two lookups and the nested structs only map table codes and logical names
 /// to column names. Every column name is a const, so its value is compiled into each calling
 /// assembly; after changing one, rebuild the callers too.
 /// </summary>
 public struct TableFields
 {
  /// <summary>
  /// This method can be used to retrieve the primary key from a table.
  /// </summary>
  /// <param name="table"></param>
  /// <returns></returns>
  public static string GetPrimaryKeyFromTable(string table)
  {
   // Matching is exact and case-sensitive, so "oinv" or " OINV" falls through to the null result
   // below. A null table also matches no case and returns null rather than throwing.
   switch (table)
   {
    // All the codes stacked above the return share the internal entry column.
    // GetHumanKeyFieldFromTable maps the same codes to DocNum, so a code added here usually needs
    // a matching case there.
    case "OINV":
    case "ORIN":
    case "ODLN":
    case "ORDN":
    case "ORDR":
    case "OQUT":

    case "ODPI":
    case "OPCH":
    case "ODPO":
    case "ORPC":
    case "OPDN":
    case "ORPD":
    case "OPQT":
    case "OPOR":

    case "OIGN":
    case "OIGE":
    case "OWTR":
     return "DocEntry";

    // Kept as separate cases, though they give the same column as the group above; moving them
    // into the group does not change the result.
    case "ORCT":
     return "DocEntry";

    case "OVPM":
     return "DocEntry";

    // From here on each code has a single key column, and GetHumanKeyFieldFromTable returns the
    // same name for it, except for OWOR. Example: "OCRD" gives "CardCode" from both lookups.
    case "OCRD":
     return "CardCode";

    case "OCLG":
     return "ClgCode";

    case "OJDT":
     return "TransId";

    case "OACT":
     return "AcctCode";

    case "OHEM":
     return "empID";

    case "OITM":
     return "ItemCode";

    case "OPKL":
     return "AbsEntry";

    case "OITT":
     return "Code";

    case "OWOR":
     return "DocEntry";

    case "OOPR":
     return "OpprId";

    case "OINS":
     return "insID";

    case "OSCL":
     return "callID";

    case "OCTR":
     return "ContractId";

    case "OSLT":
     return "SltCode";
   }

   // Reached for any code not listed above. Callers get null and must check for it before building
   // a query or a lookup with the result.
   string result = null;

   return result;
  }

  /// <summary>
  /// This method can be used to retrieve the human readable key from a table.
  /// </summary>
  /// <param name="table"></param>
  /// <returns></returns>
  public static string GetHumanKeyFieldFromTable(string table)
  {
   // Same matching rules as GetPrimaryKeyFromTable: exact, case-sensitive, and null for anything
   // unlisted. Both switches repeat the column names as literals rather than using the constants
   // below, so changing a constant does not change what these lookups return.
   switch(table)
   {
    case "OINV":
    case "ORIN":
    case "ODLN":
    case "ORDN":
    case "ORDR":
    case "OQUT":

    case "ODPI":
    case "OPCH":
    case "ODPO":
    case "ORPC":
    case "OPDN":
    case "ORPD":
    case "OPQT":
    case "OPOR":

    case "OIGN":
    case "OIGE":
    case "OWTR":
     // Worked example: for "OINV", GetPrimaryKeyFromTable gives "DocEntry" and this gives
     // "DocNum". A record is found by the first column and shown to people by the second.
     return "DocNum";

    // OWTQ is listed only in this switch. It yields "DocNum" here, while GetPrimaryKeyFromTable
    // returns null for it.
    case "OWTQ":
     return "DocNum";

    case "ORCT":
     return "DocNum";

    case "OVPM":
     return "DocNum";

    case "OCRD":
     return "CardCode";

    case "OCLG":
     return "ClgCode";

    case "OJDT":
     return "TransId";

    case "OACT":
     return "AcctCode";

    case "OHEM":
     return "empID";

    case "OITM":
     return "ItemCode";

    case "OPKL":
     return "AbsEntry";

    case "OITT":
     return "Code";

    // OWOR is the one single-code case where the lookups differ: DocNum here, DocEntry in
    // GetPrimaryKeyFromTable, the same split as the document group.
    case "OWOR":
     return "DocNum";

    case "OOPR":
     return "OpprId";

    case "OINS":
     return "insID";

    case "OSCL":
     return "callID";

    case "OCTR":
     return "ContractId";

    case "OSLT":
     return "SltCode";
   }
   // Unlisted codes and null end here with a null result.
   string result = null;

   return result;
  }

  #region Activity
  /// <summary>
  /// ActivityId is the same column that both lookups return for OCLG; keep the constant and the
  /// switch literals in step when editing either.
  /// </summary>
  public struct Activity
  {
  #region Fields
   /// <summary>
   ///   This field represents the activity id.
   /// </summary>
   public const string ActivityId = "ClgCode";
   /// <summary>
   ///   This field represents the previous activity id.
   /// </summary>
   public const string PreviousActivityId = "prevActvty";
  #endregion Fields
  }
  #endregion Activity
  #region Administration
  public struct Administration
  {
  #region Header
   public struct Header
   {
   #region Fields
    #region Decimals
    /// <summary>
    ///   This field represents the amount decimals set in the administration.
    /// </summary>
    public const string AmountDecimals = "SumDec";
    /// <summary>
    ///   This field represents the price decimals set in the administration.
    /// </summary>
    public const string PriceDecimals = "PriceDec";
    /// <summary>
    ///   This field represents the rate decimals set in the administration.
    /// </summary>
    public const string RateDecimals = "RateDec";
    /// <summary>
    ///   This field represents the quantity decimals set in the administration.
    /// </summary>
    public const string QuantitieDecimals = "QtyDec";
    /// <summary>
    ///   This field represents the percent decimals set in the administration.
    /// </summary>
    public const string PercentDecimals = "PercentDec";
    /// <summary>
    ///   This field represents the unit decimals set in the administration.
    /// </summary>
    public const string UnitDecimals = "MeasureDec";
    /// <summary>
    ///   This field represents the decimals in query set in the administration.
    /// </summary>
    public const string DecimalsInQuery = "QueryDec";
    /// <summary>
    ///   This field represents the decimal separator set in the administration.
    /// </summary>
    public const string DecimalSeparator = "DecSep";
    #endregion Decimals
    #region Distribution Rules
    /// <summary>
    ///   This field represents setting for using multidimensions set in the administration.
    /// </summary>
    public const string UseMultidimensions = "UseMltDims";
    /// <summary>
    ///   This field represents the setting set in the administration for multidimension display.
    /// </summary>
    public const string DisplayDistributionRules = "MdStyle";
    #endregion Distribution Rules
    #region Project Code Block
    /// <summary>
    ///   This field represents the setting set in the administration for project code block.
    /// </summary>
    public const string ProjectBlock = "PrjBlock";
    #endregion Project Code Block
    #region Dimension Block
    /// <summary>
    ///   This field represents the setting set in the administration for first distribution rule block.
    /// </summary>
    public const string DistributionRuleBlock1 = "DRBlock1";
    /// <summary>
    ///   This field represents the setting set in the administration for second distribution rule block.
    /// </summary>
    public const string DistributionRuleBlock2 = "DRBlock2";
    /// <summary>
    ///   This field represents the setting set in the administration for third distribution rule block.
    /// </summary>
    public const string DistributionRuleBlock3 = "DRBlock3";
    /// <summary>
    ///   This field represents the setting set in the administration for fourth distribution rule block.
    /// </summary>
    public const string DistributionRuleBlock4 = "DRBlock4";
    /// <summary>
    ///   This field represents the setting set in the administration for fifth distribution rule block.
    /// </summary>
    public const string DistributionRuleBlock5 = "DRBlock5";
    #endregion Dimension Block
   #endregion Fields
   }
  #endregion Header
  }
  #endregion Administration
  #region BillOfMaterials
  public struct BillOfMaterials
  {
  #region Fields
   /// <summary>
   ///   This field represents the Bill of material code.
   /// </summary>
   public const string Code = "Code";

   public const string Quantity = "Qauntity";
  #endregion Fields
  }
  #endregion BillOfMaterials
  #region BusinessPartner
  public struct BusinessPartner
  {
  #region Fields
   /// <summary>
   ///   This field represents the Business partner code.
   /// </summary>
   public const string CardCode = "CardCode";

   /// <summary>
   ///   This field represents the Business partner name.
   /// </summary>
   public const string CardName = "CardName";

   /// <summary>
   ///   This field represents the Business partner type.
   /// </summary>
   public const string CardType = "CardType";

   /// <summary>
   ///   This field represents the Business partner phone number 1.
   /// </summary>
   public const string Phone1 = "Phone1";

   /// <summary>
   ///   This field represents the Business partner phone number 2.
   /// </summary>
   public const string Phone2 = "Phone2";

   /// <summary>
   ///   This field represents the Business partner cellular number.
   /// </summary>
   public const string Cellular = "Cellular";

   /// <summary>
   ///   This field represents the Business partner Economy vat group.
   /// </summary>
   public const string ECVatGroup = "ECVatGroup";

   /// <summary>
   ///   This field represents the Business partner Fax number.
   /// </summary>
   public const string Fax = "Fax";

   /// <summary>
   ///   This field represents the Business partner language code.
   /// </summary>
   public const string LanguageCode = "LangCode";

   /// <summary>
   ///   This field represents the Business partner currency.
   /// </summary>
   public const string Currency = "Currency";

   /// <summary>
   ///   This field represents the Business partner payment terms groupnumber.
   /// </summary>
   public const string PaymentTermsCode = "GroupNum";

   /// <summary>
   ///   This field represents the Business partner Sales person code.
   /// </summary>
   public const string SalesPersonCode = "SlpCode";

   /// <summary>
   ///   This field represents the Business partner Bill to Street address.
   /// </summary>
   public const string BillToStreet = "Address";

   /// <summary>
   ///   This field represents the Business partner Bill to Block address.
   /// </summary>
   public const string BillToBlock = "Block";

   /// <summary>
   ///   This field represents the Business partner Bill to Zipcode address.
   /// </summary>
   public const string BillToZipCode = "ZipCode";

   /// <summary>
   ///   This field represents the Business partner Bill to City address.
   /// </summary>
   public const string BillToCity = "City";

   /// <summary>
   ///   This field represents the Business partner Bill to Country address.
   /// </summary>
   public const string BillToCountry = "Country";

   /// <summary>
   ///   This field represents the Business partner Federal tax ID.
   /// </summary>
   public const string FederalTaxId = "LicTradNum";

   /// <summary>
   ///   This field represents the Business partner Email.
   /// </summary>
   public const string Email = "E_Mail";
  #endregion Fields
  }
  #endregion BusinessPartner
  #region BusinessPartnerGroups
  public struct BusinessPartnerGroups
  {
  #region Fields
   /// <summary>
   ///   This field represents the Business partner group code.
   /// </summary>
   public const string GroupCode = "GroupCode";

   /// <summary>
   ///   This field represents the Business partner group name.
   /// </summary>
   public const string GroupName = "GroupName";
  #endregion Fields
  }
  #endregion BusinessPartnerGroups
  public struct BusinessPartnerProperties
  {
  #region Fields
   /// <summary>
   ///   This field represents the Business partner group code.
   /// </summary>
   public const string Code = "GroupCode";

   /// <summary>
   ///   This field represents the Business partner group name.
   /// </summary>
   public const string Name = "GroupName";
  #endregion Fields
  }
  public struct CustomerEquipmentCard
  {
   #region Fields
   /// <summary>
   /// Column names here are spelled in lower or camel case exactly as given. EquipmentCardId
   /// matches "insID", which both lookups return for OINS.
   /// </summary>
   public const string EquipmentCardId = "insID";
   public const string MrfSerialNo = "manufSN";
   public const string SerialNumber = "internalSN";
   public const string ItemNo = "itemCode";
   public const string ItemDescription = "itemName";
   public const string CustomerCode = "customer";
   public const string CustomerName = "custmrName";
   public const string Street = "street";
   public const string ZipCode = "zip";
   public const string City = "city";
  #endregion Fields
  }
  #region Currencies
  public struct Currencies
  {
  #region Fields
   /// <summary>
   ///   This field represents the Currency code.
   /// </summary>
   public const string CurrencyCode = "CurrCode";
  #endregion Fields
  }
  #endregion Currencies
  #region DimensionDefinition
  /// <summary>
  /// "DimCode" is also the column name of DistributionRules.Header.DimensionCode and
  /// ProfitCenter.DimensionCode, so the three tables refer to a dimension through one name.
  /// </summary>
  public struct Dimensions
  {
   #region Fields
   public const string DimensionCode = "DimCode";
   public const string DimensionName = "DimName";
   public const string DimensionActive = "DimActive";
   public const string DimensionDescription = "DimDesc";
   #endregion Fields
  }
  #endregion DimensionDefinition
  #region Distribution Rule
  public struct DistributionRules
  {
  #region Header
   public struct Header
   {
   #region Fields
    /// <summary>
    ///   This field represents the distribution rule code.
    /// </summary>
    public const string DistributionRuleCode = "OcrCode";
    /// <summary>
    ///   This field represents the distribution rule name.
    /// </summary>
    public const string DistributionRuleName = "OcrName";
    /// <summary>
    ///   This field represents the dimmension code.
    /// </summary>
    public const string DimensionCode = "DimCode";
    /// <summary>
    ///   This field represents the is active flag.
    /// </summary>
    public const string Active = "Active";
   #endregion Fields
   }
  #endregion Header
  }
  #endregion Distribution Rule
  #region Document Lines
  /// <summary>
  /// DocEntry here has the same name as Documents.DocEntry, the column GetPrimaryKeyFromTable
  /// returns for the document codes.
  /// </summary>
  public struct DocumentLines
  {
  #region Fields
   public const string DocEntry = "DocEntry";
   public const string LineNum = "LineNum";
   public const string ShipDate = "ShipDate";
   public const string LineStatus = "LineStatus";
   public const string Quantity = "Quantity";
   public const string OpenCreQty = "OpenCreQty";
   public const string Currency = "Currency";
   /// <summary>
   /// The price before and after discount are two separate columns, "PriceBefDi" and "Price"; the
   /// names are not interchangeable.
   /// </summary>
   public const string PriceBeforeDiscount = "PriceBefDi";
   public const string PriceAfterDiscount = "Price";
   public const string DiscountPercentage = "DiscPrcnt";
   public const string ItemCode = "ItemCode";
   public const string Description = "Dscription";
   public const string WarehouseCode = "WhsCode";
   public const string AccountCode = "AcctCode";
   /// <summary>
   /// Same column name as DistributionRules.Header.DistributionRuleCode.
   /// </summary>
   public const string DistributionRule = "OcrCode";
  #endregion Fields
  }
  #endregion
  #region DocumentNumbering
  public struct DocumentNumbering
  {
   #region Series
   public struct Series
   {
   #region Fields
    /// <summary>
    ///   This field represents the Document numbering object code.
    /// </summary>
    public const string ObjectCode = "ObjectCode";
    /// <summary>
    ///   This field represents the Document numbering series id.
    /// </summary>
    public const string SeriesId = "Series";
    /// <summary>
    ///   This field represents the Document numbering series name.
    /// </summary>
    public const string SeriesName = "SeriesName";

   #endregion Fields
   }
   #endregion Series
  }
  #endregion DocumentNumbering
  #region DocumentUdo
  /// <summary>
  /// DocEntry and DocNum carry the same names the built-in documents use. A document UDO therefore
  /// follows the same internal-key and visible-number pair that the lookups return for documents.
  /// </summary>
  public struct DocumentUdo
  {
   /// <summary>
   ///   Links the document UDO with the built in Document fields.
   /// </summary>
   public const string DocEntry = "DocEntry";

   public const string DocNum = "DocNum";
  }
  #endregion DocumentUdo
  #region Documents
  public struct Documents
  {
  #region Fields
   /// <summary>
   ///   This field represents the document entry of the Document.
   /// </summary>
   public const string DocEntry = "DocEntry";
   /// <summary>
   ///   This field represents the document number of the Document.
   /// </summary>
   public const string DocNum = "DocNum";
   /// <summary>
   ///   This field represents the BP code of the Document.
   /// </summary>
   public const string CardCode = "CardCode";
   /// <summary>
   ///   This field represents the BP name of the Document.
   /// </summary>
   public const string CardName = "CardName";
   /// <summary>
   ///   This field represents the BP reference number of the Document.
   /// </summary>
   public const string CustomerReferenceNumber = "NumAtCard";
   /// <summary>
   ///   This field represents the Contact person number of the Document.
   /// </summary>
   public const string ContactPersonCode = "CntctCode";
   /// <summary>
   ///   This field represents the Status of the document.
   /// </summary>
   public const string DocumentStatus = "DocStatus";
   /// <summary>
   ///   This field represents the total of the Document.
   /// </summary>
   public const string DocTotal = "DocTotal";
   /// <summary>
   ///   This field represents the Posting date of the Document.
   /// </summary>
   public const string DocDate = "DocDate";
   /// <summary>
   ///   This field represents the Due Date of the Document.
   /// </summary>
   public const string DocDueDate = "DocDueDate";
   /// <summary>
   ///   This field represents the Transaction ID of the Document.
   /// </summary>
   public const string TransactionId = "TransId";
   /// <summary>
   /// Same column as CustomerReferenceNumber; both constants resolve to "NumAtCard", so either name
   /// reads the same value.
   /// </summary>
   public const string NumAtCard = "NumAtCard";
  #endregion Fields
  }
  #endregion Documents
  #region Employee
  public struct Employee
  {
  #region Fields
   /// <summary>
   ///   This field represents the employee id.
   /// </summary>
   public const string EmployeeId = "empID";
  #endregion Fields
  }
  #endregion Employee
  #region ExchangeRates
  public struct ExchangeRates
  {
  #region Fields
   public const string RateDate = "RateDate";
   /// <summary>
   /// Here the currency column is "Currency", while Currencies.CurrencyCode is "CurrCode". The two
   /// same-named constants point at different columns and cannot be swapped.
   /// </summary>
   public const string CurrencyCode = "Currency";
   public const string Rate = "Rate";
  #endregion Fields
  }
  #endregion ExchangeRates
  #region GlAccount
  public struct GlAccounts
  {
  #region Fields
   /// <summary>
   ///   This field represents the GL Account Account Code.
   /// </summary>
   public const string AccountCode = "AcctCode";
   /// <summary>
   ///   This field represents the GL Account Account Name.
   /// </summary>
   public const string AccountName = "AcctName";
   /// <summary>
   ///   This field represents the GL Account Postable setting.
   /// </summary>
   public const string Postable = "Postable";
   /// <summary>
   ///   This field represents the GL Account default Vat Group.
   /// </summary>
   public const string DefaultVatGroup = "DfltVat";
   /// <summary>
   ///   This field represents the GL Account Type.
   /// </summary>
   public const string AccountType = "ActType";
   public const string CurrentTotal = "CurrTotal";
  #endregion Fields
  }
  #endregion GlAccount
  #region IncomingPayment
  public struct IncomingPayment
  {
  #region Fields
   /// <summary>
   ///   This field represents the document entry of the IncomingPayment.
   /// </summary>
   public const string DocEntry = "DocEntry";
   /// <summary>
   ///   This field represents the document number of the IncomingPayment.
   /// </summary>
   public const string DocNum = "DocNum";
   /// <summary>
   ///   This field represents the BP code of the IncomingPayment.
   /// </summary>
   public const string CardCode = "CardCode";
   /// <summary>
   ///   This field represents the BP name of the IncomingPayment.
   /// </summary>
   public const string CardName = "CardName";
   /// <summary>
   ///   This field represents the Contact person number of the IncomingPayment.
   /// </summary>
   public const string ContactPersonCode = "CntctCode";
  #endregion Fields
  }
  #endregion IncomingPayment
  #region InventoryTransactions
  /// <summary>
  /// All four transaction kinds use DocEntry for the record and DocNum for the visible number.
  /// GetHumanKeyFieldFromTable returns DocNum for OIGN, OIGE, OWTR and OWTQ, in line with these
  /// constants.
  /// </summary>
  public struct InventoryTransaction
  {
   #region Goods Issue
   public struct GoodsIssue
   {
   #region Fields
    /// <summary>
    ///   This field represents the document entry of the GoodsIssue.
    /// </summary>
    public const string DocEntry = "DocEntry";
    /// <summary>
    ///   This field represents the document number of the GoodsIssue.
    /// </summary>
    public const string DocNum = "DocNum";
   #endregion Fields
   }
   #endregion
   #region Goods Receipt
   public struct GoodsReceipt
   {
   #region Fields
    /// <summary>
    ///   This field represents the document entry of the GoodsReceipt.
    /// </summary>
    public const string DocEntry = "DocEntry";
    /// <summary>
    ///   This field represents the document number of the GoodsReceipt.
    /// </summary>
    public const string DocNum = "DocNum";
   #endregion Fields
   }
   #endregion
   #region Inventory Transfer
   public struct InventoryTransfer
   {
   #region Fields
    /// <summary>
    ///   This field represents the document entry of the InventoryTransfer.
    /// </summary>
    public const string DocEntry = "DocEntry";
    /// <summary>
    ///   This field represents the document number of the InventoryTransfer.
    /// </summary>
    public const string DocNum = "DocNum";
   #endregion Fields
   }
   #endregion
   #region Inventory Transfer Request
   public struct InventoryTransferRequest
   {
   #region Fields
    /// <summary>
    ///   This field represents the document entry of the InventoryTransferRequest.
    /// </summary>
    public const string DocEntry = "DocEntry";
    /// <summary>
    ///   This field represents the document number of the InventoryTransferRequest.
    /// </summary>
    public const string DocNum = "DocNum";
   #endregion Fields
   }
   #endregion
  }
  #endregion InventoryTransactions
  #region ItemGroups
  public struct ItemGroups
  {
  #region Fields
   /// <summary>
   ///   This field represents the item group code.
   /// </summary>
   public const string ItemGroupCode = "ItmsGrpCod";
   /// <summary>
   ///   This field represents the item group name.
   /// </summary>
   public const string ItemGroupName = "ItmsGrpNam";
  #endregion Fields
  }
  #endregion ItemGroups
  #region ItemProperties
  public struct ItemProperties
  {
   #region Fields
   public const string Code = "ItmsTypCod";
   public const string Name = "ItmsGrpNam";
   #endregion Fields
  }
  #endregion ItemProperties
  #region Items
  public struct Items
  {
  #region Fields
   public const string ItemCode = "ItemCode";

   public const string ItemName = "ItemName";
  #endregion Fields
  }
  #endregion Items
  #region JournalEntry
  public struct JournalEntry
  {
  #region Fields
   public const string TransId = "TransId";
  #endregion Fields
  }
  #endregion JournalEntry
  #region Language
  public struct Language
  {
  #region Fields
   /// <summary>
   ///   This field represents the language code.
   /// </summary>
   public const string Code = "Code";
   /// <summary>
   ///   This field represents the language short name.
   /// </summary>
   public const string ShortName = "ShortName";
   /// <summary>
   ///   This field represents the language name.
   /// </summary>
   public const string Name = "Name";

   public const string SystemLanguage = "SysLang";

   public const string Locked = "Locked";

   public const string DataSource = "DataSource";

   /// <summary>
   ///   This field represents the user signature of the language.
   /// </summary>
   public const string UserSignature = "UserSign";
  #endregion Fields
  }
  #endregion Language
  #region OutgoingPayment
  public struct OutgoingPayment
  {
  #region Fields
   /// <summary>
   ///   This field represents the document entry of the OutgoingPayment.
   /// </summary>
   public const string DocEntry = "DocEntry";
   /// <summary>
   ///   This field represents the document number of the OutgoingPayment.
   /// </summary>
   public const string DocNum = "DocNum";
   /// <summary>
   ///   This field represents the BP code of the OutgoingPayment.
   /// </summary>
   public const string CardCode = "CardCode";
   /// <summary>
   ///   This field represents the BP name of the OutgoingPayment.
   /// </summary>
   public const string CardName = "CardName";
   /// <summary>
   ///   This field represents the Contact person number of the OutgoingPayment.
   /// </summary>
   public const string ContactPersonCode = "CntctCode";
  #endregion Fields
  }
  #endregion OutgoingPayment
  #region PickList
  /// <summary>
  /// "AbsEntry" serves as both the internal and the visible key for OPKL in the two lookups.
  /// </summary>
  public struct PickList
  {
  #region Fields
   /// <summary>
   ///   This field represents the picklist id.
   /// </summary>
   public const string PickListId = "AbsEntry";
  #endregion Fields
  }
  #endregion PickList
  #region ProductionOrder
  /// <summary>
  /// Pairs with OWOR in the lookups: DocEntry is what GetPrimaryKeyFromTable returns and DocNum is
  /// what GetHumanKeyFieldFromTable returns.
  /// </summary>
  public struct ProductionOrder
  {
  #region Fields
   public const string DocEntry = "DocEntry";

   public const string DocNum = "DocNum";
  #endregion Fields
  }
  #endregion ProductionOrder
  #region ProfitCenter
  /// <summary>
  /// "Active" and "DimCode" use the same names as in DistributionRules.Header. "Locked" recurs in
  /// Language and Users as well.
  /// </summary>
  public struct ProfitCenter
  {
   #region Fields
   public const string ProfitCenterCode = "PrcCode";
   public const string ProfitCenterName = "PrcName";
   public const string DimensionCode = "DimCode";
   public const string Active = "Active";
   public const string Locked = "Locked";
   #endregion
  }
  #endregion ProfitCenter
  #region Project Code
  public struct ProjectCodes
  {
   #region Fields
   public const string ProjectCode = "PrjCode";
   public const string ProjectName = "PrjName";
   public const string ValidFrom = "ValidFrom";
   public const string ValidTo = "ValidTo";
   public const string Active = "Active";
   #endregion
  }
  #endregion Project Code
  #region SalesOpportunities
  public struct SalesOpportunities
  {
   #region Fields
   public const string OpportunityId = "OpprId";
   #endregion Fields
  }
  #endregion SalesOpportunities
  #region ServiceCall
  public struct ServiceCall
  {
  #region Fields
   public const string CallId = "callID";
  #endregion Fields
  }
  #endregion ServiceCall
  #region ServiceContract
  public struct ServiceContract
  {
  #region Fields
   public const string ContractId = "ContractId";
  #endregion Fields
  }
  #endregion ServiceContract
  #region SolutionKnowledgeBase
  public struct SolutionKnowledgeBase
  {
  #region Fields
   /// <summary>
   /// "SltCode" is also the key both lookups return for OSLT; keep the literal in the switches in
   /// step with this constant.
   /// </summary>
   public const string Number = "SltCode";
  #endregion Fields
  }
  #endregion SolutionKnowledgeBase
  #region TaxGroups
  public struct TaxGroups
  {
  #region Fields
   public const string Code = "Code";

   /// <summary>
   ///   This field represents the tax group name.
   /// </summary>
   public const string Name = "Name";

   /// <summary>
   ///   This field represents the tax group tax account.
   /// </summary>
   public const string TaxAccount = "Account";

   /// <summary>
   ///   This field represents the tax group tax rate .
   /// </summary>
   public const string Rate = "Rate";
  #endregion Fields
  }
  #endregion TaxGroups
  #region UserDefinedFields
  public struct UserDefinedFields
  {
  #region Fields
   /// <summary>
   ///   This field represents the tableid property in UDF.
   /// </summary>
   public const string TableId = "TableID";

   /// <summary>
   ///   This field represents the fieldid property in UDF.
   /// </summary>
   public const string FieldId = "FieldID";

   /// <summary>
   ///   This field represents the descr property in UDF.
   /// </summary>
   public const string Description = "Descr";

   /// <summary>
   ///   This field represents the aliasid property in UDF.
   /// </summary>
   public const string AliasId = "AliasID";

   /// <summary>
   ///   This field represents the relatedtable property in UDF.
   /// </summary>
   public const string RelatedTable = "RTable";

   /// <summary>
   ///   This field represents the relatedfield property in UDF.
   /// </summary>
   public const string RelatedField = "RField";

   /// <summary>
   ///   This field represents the relatedudo property in UDF.
   /// </summary>
   public const string RelatedUdo = "RelUDO";
  #endregion Fields
  }
  #endregion UserDefinedFields
  #region UserDefinedObjects
  public struct UserDefinedObjects
  {
  #region Fields
   /// <summary>
   ///   This field represents the Code property in UDO.
   /// </summary>
   public const string Code = "Code";

   /// <summary>
   ///   This field represents the Name property in UDO.
   /// </summary>
   public const string Name = "Name";

   /// <summary>
   ///   This field represents the TableName property in UDO.
   /// </summary>
   public const string TableName = "TableName";

   /// <summary>
   ///   This field represents the TYPE property in UDO.
   /// </summary>
   public const string Type = "TYPE";
  #endregion Fields
  }
  #endregion UserDefinedObjects
  #region UserDefinedTables
  public struct UserDefinedTables
  {
  #region Fields
   /// <summary>
   ///   This field represents the tablename property in UDT.
   /// </summary>
   public const string TableName = "TableName";

   /// <summary>
   ///   This field represents the descr property in UDT.
   /// </summary>
   public const string Description = "Descr";

   /// <summary>
   ///   This field represents the usedinobj property in UDT.
   /// </summary>
   public const string UsedInObejct = "UsedInObj";
  #endregion Fields
  }
  #endregion UserDefinedTables
  #region Users
  public struct Users
  {
  #region Fields
   /// <summary>
   /// These user columns are upper case except Locked. Keep each spelling exactly as written when
   /// adding or reading names here.
   /// </summary>
   public const string Username = "USER_CODE";
   public const string Name = "U_NAME";
   public const string UserId = "USERID";
   public const string Superuser = "SUPERUSER";
   public const string Locked = "Locked";
   public const string Groups = "GROUPS";

  #endregion Fields
  }
  #endregion Users
 }
}
