namespace SBO.Businesslogic
{
	/// <summary>
	/// Says whether a key is read in its database form or its DI API form; the two forms differ.
	/// </summary>
	public enum ProcurementMethodKeyOption
	{
		DatabaseValue = 1,
		DiApiValue,
		// The item group form fills its combo with the integer (DI API) keys.
		LeaveOutDoNothing = DiApiValue
	}

	public enum ValuationMethodKeyOption
	{
		DatabaseValue = 1,
		DiApiValue,
		// The item group form fills its combo with the integer (DI API) keys.
		LeaveOutDoNothing = DiApiValue
	}

	public enum PlanningMethodKeyOption
	{
		DatabaseValue = 1,
		DiApiValue,
		// The item group form fills its combo with the integer (DI API) keys.
		LeaveOutDoNothing = DiApiValue
	}

	/// <summary>
	/// Here the DI API form is an integer, and the order is the reverse of the method options
	/// above.
	/// </summary>
	public enum ItemVatTypeKeyOption
	{
		DiApiIntegerValue = 1,
		DatabaseValue,
		// Order: the integer keys that are cast to BoTaxTypes; Both: the stored letters Y/U/N.
		Order = DiApiIntegerValue,
		Both = DatabaseValue
	}

	public enum BpVatStatusKeyOption
	{
		DiApiIntegerValue = 1,
		DatabaseValue,
		// The one-letter codes Y/N/E.
		OnlyShortName = DatabaseValue
	}

	public enum BpTypeValidValueKeyOption
	{
		DiApiIntegerValue = 1,
		DatabaseValue,
		// The stored card type letters C/S/L.
		Any = DatabaseValue,
		CardType = DatabaseValue,
		Long = DatabaseValue
	}

	public enum EmployeeValidValueOption
	{
		/// <summary>
		/// Sets the order in which the name parts are shown in valid-value lists.
		/// </summary>
		LastAndFirstName,
		FirstAndLastName,
		FirstNameAndLastNameOnly = FirstAndLastName
	}

	public enum AdvancedEmployeeFilterOptions
	{
		None,
		EmployeesWithoutUserId,
		// Only active employees: GetEmployees' includeInactive = false does that filter.
		OnlyActive = None
	}

	public enum UserValidValueKeyOption
	{
		/// <summary>
		/// The key must stay unique, which is why only the internal key or the username is offered.
		/// </summary>
		InternalKey,
		Username,
		InternalKeyDescription = InternalKey,
		UserCode = Username,
		UserCodeOnly = Username
	}

	public enum UserValidValueValueOption
	{
		InternalKey,
		Username,
		Name,
		Email,
		UserNameAndName,
		NameAndUserName,
		UserName = Username,
		UserNameOnly = Username,
		// The name on the employee master data linked to the user (the user's own name without one).
		EmployeeMasterData = 6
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
		PurchaseCreditMemo = 13,
		// Names the parts use: the A/R invoice and the (sales) delivery note, object 15.
		ARInvoice = SalesInvoice,
		Invoice = SalesInvoice,
		PurchasingDeliveryNote = SalesDelivery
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
		Currency,
		// Names the parts use. Auto: no type given, found from the field. NullOrInteger stands beside
		// Integer in one switch, so it has its own value.
		Auto = Unknown,
		DateTime = Date,
		Integer = Number,
		Numeric = Number,
		Money = Currency,
		NullOrInteger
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
		// Names the parts use for the same types (one enum, union of the names).
		Alpha = AlphaRegular,
		Alphanumeric = AlphaRegular,
		ShortText = AlphaRegular,
		Address = AlphaAddress,
		Phone = AlphaPhone,
		Text = AlphaText,
		FreeText = AlphaText,
		LongText = AlphaText,
		Memo = AlphaText,
		Integer = Numeric,
		// The numeric field that a choose-from-list fills through a proxy edit text.
		EditText = Numeric,
		ShortNumericDbField = Numeric,
		Time = Hour,
		Ration = Rate,
		Amount = Sum,
		SumDbField = Sum,
		PriceDbField = Price,
		QuantityDbField = Quantity,
		Percent = Percentage,
		PercentageDbField = Percentage,
		Measurement = Measure,
		MeasureDbField = Measure,
		Graphic = Image,
		NotUDF = Unknown,
		CanFSubtract = Unknown,
		// Own values: they stand beside the names above in the parts' switches, so they cannot share
		// one; GetUdfType never returns them.
		Number = 20,
		ShortNumber,
		Float,
		Autonumber,
		TaxPercentageDbField,
		AlphanumericUppercaseOnly,
		DocBase,
		DocEntry,
		DocumentObject,
	}

	public enum UdfValidValuesSource
	{
		/// <summary>
		/// Starts at 1; None is 3, not 0.
		/// </summary>
		LinkedTable = 1, 
		FixedValidValues, 
		None,
		// The rows of the table the UDF is linked to, read straight from the database (a combo bound
		// to the UDF gets its fixed values from the client).
		StraightFromDb = LinkedTable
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
		RawStyle,
		// Names the parts use: values put into SQL are quoted and escaped (SqlStyle); values shown,
		// passed on or formatted are put in as they are (RawStyle).
		SqlEscaped = SqlStyle,
		Sql = SqlStyle,
		SqlCompatible = SqlStyle,
		SqlNoReturning = SqlStyle,
		DoubleQuotedParameterSubstition = SqlStyle,
		StringInFormSyntax = SqlStyle,
		RawValue = RawStyle,
		Value = RawStyle,
		Text = RawStyle,
		NoQuote = RawStyle,
		DisplayValue = RawStyle,
		FormattedValue = RawStyle,
		FormatedValueOrEmpty = RawStyle,
		UnderlyingValue = RawStyle,
		StringOutput = RawStyle,
		CommaSeperated = RawStyle,
		Regional = RawStyle,
		sbo_string = RawStyle,
		// For code: text is put in as a double-quoted string literal, its \ and " escaped.
		EscapeEmbeddedDoubleQuoteAndWrapInDoubleQuote = 2
	}

	public enum DynamicItemDataFormatType
	{
		String,
		Number,
		Date,
		Currency,
		NotDefined,
		// Names the parts use (018 switches on String/Int/Date/Float; 016 on String/Numeric/Date/Currency).
		Int = Number,
		Numeric = Number,
		Float = Currency,
		Regular = String
	}
}
