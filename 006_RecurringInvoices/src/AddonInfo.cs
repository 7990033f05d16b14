/*
 * Holds the string codes the add-on uses for its menu entries, its user-defined object, and its
 * user-defined tables and their fields. Nested structs that contain only constants serve as
 * namespaces, so a code is written as, for example, Tables.Template.Fields.Day. These codes are
 * the names stored in the SAP Business One company database. Hand-written SQL reaches them with
 * the platform's prefixes: table BOY_ABON is queried as [@BOY_ABON], and field BOY_DAG as column
 * U_BOY_DAG. A changed value must therefore still match the database and every query that spells
 * the same name.
 */
using System.ComponentModel;

namespace RecurringInvoices
{
	/// <summary>
	/// Main menus
	/// </summary>
	public struct MenuItems
	{
		/// <summary>
		/// Menu UIDs for the add-on's entries, kept as constants so that every place that refers to
		/// a menu uses the same string.
		/// </summary>
		public const string Main = "BOY_ABON_MAIN";
		public const string ReportMain = "BOY_ABON_RAP_MAIN";
		public const string InvoiceTemplate = "BOY_ABON_SETUP";
		public const string InvoiceWizard = "BOY_ABON_FAK";
		public const string ListReport = "BOY_ABON_RAP_LISTE";
		public const string SaveAsRecurringInvoice = "BOY_ABON_SAVE";
		public const string UpdateLines = "BOY_ABON_LINES_UPDATE";
		public const string ShowHistory = "BOY_ABON_HISTORY";
		public const string Configuration = "BOY_ABON_CONFIG";
		public const string InvoiceTemplateCutLine = "BOY_ABON_CUTLINE";
		public const string InvoiceTemplateCopyLine = "BOY_ABON_COPYLINE";
		public const string InvoiceTemplatePasteLine = "BOY_ABON_PASTELINE";
	}

	/// <summary>
	/// UDO (User Defined Objects)
	/// </summary>
	public struct Udo
	{
		/// <summary>
		/// Object code of the user-defined object; it is the same string as Tables.Template.Uid,
		/// the header table below.
		/// </summary>
		public const string InvoiceTemplate = "BOY_ABON";
	}

	/// <summary>
	/// User Defined Tables (UDT)
	/// </summary>
	public struct Tables
	{
		public struct Template
		{
			public const string Uid = "BOY_ABON";
			public struct Fields
			{
				public const string BusinessPartner = "BOY_FP";
				public const string BusinessPartnerName = "BOY_FPN";
				/// <summary>
				/// Invoice day; the list report filters on it as U_BOY_DAG when a day is given and
				/// can sort by it.
				/// </summary>
				public const string Day = "BOY_DAG";
				public const string SalesEmployee = "BOY_SAL";
				public const string Project = "BOY_PRO";
				public const string Type = "BOY_TYPE";
				public const string Comments = "BOY_KOM";
				public const string FromDate = "BOY_FROM";
				public const string ToDate = "BOY_TO";
				public const string Currency = "BOY_CUR";
				/// <summary>
				/// Twelve month flags, one per calendar month, which the report reads as 'Y' when
				/// set; the codes keep their own spellings (BOY_MAJ, BOY_OKT), and queries must use
				/// them exactly as written here.
				/// </summary>
				public const string January = "BOY_JAN";
				public const string February = "BOY_FEB";
				public const string March = "BOY_MAR";
				public const string April = "BOY_APR";
				public const string May = "BOY_MAJ";
				public const string June = "BOY_JUN";
				public const string July = "BOY_JUL";
				public const string August = "BOY_AUG";
				public const string September = "BOY_SEP";
				public const string October = "BOY_OKT";
				public const string November = "BOY_NOV";
				public const string December = "BOY_DEC";
				/// <summary>
				/// Read by the report as 'Y' or 'N'.
				/// </summary>
				public const string Active = "BOY_AKT";
				/// <summary>
				/// Header-level discount percentage; the report applies it to the summed line
				/// totals.
				/// </summary>
				public const string Discount = "BOY_DIS";
				public const string Total = "BOY_TOT";
				public const string ContactPerson = "BOY_CONT";
				public const string PaymentTerms = "BOY_PAYT";
				public const string CustomerRefNumber = "BOY_CUSR";
				public const string DocumentSeries = "BOY_SER";
				public const string ShippingType = "BOY_STY";
				public const string Indicator = "BOY_INDI";
			}
		}

		public struct TemplateLine
		{
			/// <summary>
			/// Line table of a template; the report selects its rows by the header's DocEntry.
			/// Several codes below (BOY_DIS, BOY_TOT, BOY_PRO, BOY_SAL, BOY_CUR) repeat header
			/// field codes, which works because they belong to a different table.
			/// </summary>
			public const string Uid = "BOY_ABON_LINES";
			public struct Fields
			{
				public const string ItemCode = "BOY_ART";
				public const string Description = "BOY_DESC";
				public const string Quantity = "BOY_AMO";
				public const string UnitPrice = "BOY_PRI";
				public const string Discount = "BOY_DIS";
				public const string VatGroup = "BOY_VATG";
				public const string CostingCode = "BOY_COS";
				public const string Project = "BOY_PRO";
				public const string SalesEmployee = "BOY_SAL";
				public const string GlAccount = "BOY_ACCT";
				public const string LineTotal = "BOY_TOT";
				public const string Currency = "BOY_CUR";
				public const string Warehouse = "BOY_WH";
				public const string UpdateLine = "BOY_UPDA";
				public const string CostingCode2 = "BOY_DIM2";
				public const string CostingCode3 = "BOY_DIM3";
				public const string CostingCode4 = "BOY_DIM4";
				public const string CostingCode5 = "BOY_DIM5";
				public const string UpdateDiscount = "BOY_UDIS";
			}
		}

		public struct Config
		{
			public const string Uid = "BOY_ABON_CONFIG";
			public struct Fields
			{
				public const string OpenDocumentPrinting = "BOY_ODP";
				public const string AlternativeInvoiceDate = "BOY_AID";
				public const string SaveAsDraft = "BOY_SAD";
				public const string UpdateLineDescription = "BOY_UPDLD";
				public const string UpdatePriceAndCurrency = "BOY_UPDPAC";
				public const string UpdateSalesEmployee = "BOY_UPDSE";
				public const string UpdateVatGroup = "BOY_UPDVG";
			}
		}

		public struct History
		{
			public const string Uid = "BOY_ABON_HIST";
			public struct Fields
			{
				public const string BaseEntry = "BOY_BE";
				public const string TargetEntry = "BOY_TE";
				public const string TargetType = "BOY_TT";
				public const string Date = "BOY_DATE";
				public const string DraftTarget = "BOY_DRTT";
				public const string Draft = "BOY_DRF";
			}
		}
	}
}
