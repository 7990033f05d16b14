namespace SBO.Businesslogic
{
	/// <summary>
	/// Says whether a key is read in its database form or its DI API form; the two forms differ.
	/// </summary>
	public enum ProcurementMethodKeyOption
	{
		DatabaseValue = 1,
		DiApiValue
	}

	public enum ValuationMethodKeyOption
	{
		DatabaseValue = 1,
		DiApiValue
	}

	public enum PlanningMethodKeyOption
	{
		DatabaseValue = 1,
		DiApiValue
	}

	/// <summary>
	/// Here the DI API form is an integer, and the order is the reverse of the method options
	/// above.
	/// </summary>
	public enum ItemVatTypeKeyOption
	{
		DiApiIntegerValue = 1,
		DatabaseValue
	}

	public enum BpVatStatusKeyOption
	{
		DiApiIntegerValue = 1,
		DatabaseValue
	}

	public enum BpTypeValidValueKeyOption
	{
		DiApiIntegerValue = 1,
		DatabaseValue
	}

	public enum EmployeeValidValueOption
	{
		/// <summary>
		/// Sets the order in which the name parts are shown in valid-value lists.
		/// </summary>
		LastAndFirstName,
		FirstAndLastName
	}

	public enum AdvancedEmployeeFilterOptions
	{
		None,
		EmployeesWithoutUserId
	}

	public enum UserValidValueKeyOption
	{
		/// <summary>
		/// The key must stay unique, which is why only the internal key or the username is offered.
		/// </summary>
		InternalKey,
		Username
	}

	public enum UserValidValueValueOption
	{
		InternalKey,
		Username,
		Name,
		Email,
		UserNameAndName,
		NameAndUserName
	}

	/// <summary>
	/// The numbers are fixed codes and 7 is not used; do not renumber them or fill the gap.
	/// </summary>
	public enum DocumentTypeSalesAndPurchasing
	{
		SalesQuotation = 0, 
		SalesOrder = 1, 
		SalesDelivery = 2,
		SalesReturn = 3, 
		SalesDownPayment = 4, 
		SalesInvoice = 5, 
		SalesCreditMemo = 6, 
		PurchaseOrder = 8,
		PurchaseGoodsReceiptPo = 9, 
		PurchaseGoodsReturn = 10, 
		PurchaseDownPayments = 11, 
		PurchaseInvoice = 12, 
		PurchaseCreditMemo = 13
	}

	/// <summary>
	/// Continues after the sales and purchasing codes, starting at 15.
	/// </summary>
	public enum DocumentTypeBanking
	{
		IncommingPayments = 15, 
		OutgoingPayments = 16, 
		Presentation = 17, 
		ChecksForPayment = 18
	}

	public enum DocumentSeries
	{
		Primary,
		Manual, 
		All
	}

	public enum DocumentSeriesProduktion
	{
		Primary,
		All
	}

	/// <summary>
	/// Sql formats replaced values for use in a query, while Raw inserts them unchanged.
	/// </summary>
	public enum ReplaceStyle
	{
		Raw,
		Sql
	}

	public enum ReplaceType
	{
		Unknown,
		String,
		Date, 
		Number,
		Currency
	}

	/// <summary>
	/// Starts at 1. Unknown is 99 so that new types can follow Image (15) without clashing.
	/// </summary>
	public enum UdfType
	{
		AlphaRegular = 1,
		AlphaAddress,
		AlphaPhone,
		AlphaText,
		Numeric,
		Date,
		Hour,
		Rate,
		Sum,
		Price,
		Quantity,
		Percentage,
		Measure,
		Link,
		Image,
		Unknown = 99, 
	}

	public enum UdfValidValuesSource
	{
		/// <summary>
		/// Starts at 1; None is 3, not 0.
		/// </summary>
		LinkedTable = 1, 
		FixedValidValues, 
		None
	}

	public enum ValidationResultEntryType
	{
		Unknown,
		Error,
		Success,
		Information
	}

	public enum PostingPeriodStatus
	{
		Unlocked,
		UnlockedExceptSales,
		ClosingPeriod,
		Locked, 
		/// <summary>
		/// Unknown is last, so it is not the default value 0, which is Unlocked.
		/// </summary>
		Unknown
	}

	public enum LastValueSetType
	{
		/// <summary>
		/// Starts at 1 and is stored in LastValueItems ValueType, so the values must stay stable.
		/// </summary>
		UserdataSource = 1, 
		Gui,
		GuiDatasource
	}

	public enum DynamicItemDataOutputStyle
	{
		SqlStyle,
		RawStyle
	}

	public enum DynamicItemDataFormatType
	{
		String,
		Number,
		Date,
		Currency,
		NotDefined
	}
}
