/*
 * Holds one row of the add-on's base settings: the shared folder, the default report events for
 * account balance, mass delivery and dunning, the sorting and age methods for account balance,
 * which menus show account balance and mass delivery, and the logging, draft-printing,
 * bank-integration and email switches. The class attribute names the table and each property
 * attribute names its column, so each property reads and writes one column of that row.
 */
using SBO;
using SBO.DataAccess;

namespace B1Print.Model
{
	/// <summary>
	/// The table name carries the "@" prefix, and every setting column uses the "U_BOY_" prefix;
	/// only Code and Name are unprefixed.
	/// </summary>
	[B1Table("@BOY_85_BASECONFIG")]
	public class BaseConfiguration : IB1Object
	{
		/// <summary>
		/// The parameterless constructor sets nothing, so strings stay null, flags false and enum
		/// properties at their default value until something assigns them.
		/// </summary>
		public BaseConfiguration()
		{
		}

		/// <summary>
		/// The arguments are positional and many are adjacent bools, so a caller that swaps two of
		/// them compiles without error and silently stores the wrong setting.
		/// </summary>
		public BaseConfiguration(
            string code,
            string name,
            string sharedFolder,
            ReportEvent defaultAccountBalanceAction,
            ReportEvent defaultMassDeliveryAction,
            ReportEvent defaultDunningWizardAction,
            bool showStartupWizard,
            bool allowDraftPrinting,
            bool useDeliveryLog,
            bool useBankInIntegration,
            AccountBalanceSortingMethod accountBalanceSortingMethod,
            bool accountBalancePreviewIsDefault,
            AccountBalanceAgeMethod accountBalanceAgeMethod,
            bool showAccountBalanceUnderBusinessPartners,
            bool showMassdeliveryUnderSalesOpportunities,
            bool showMassDeliveryUnderSales,
            bool showMassDeliveryUnderPurchase,
            bool showMassDeliveryUnderBanking,
            bool showMassDeliveryUnderService,
            bool useErrorLog
		    )
		{
			Code = code;
			Name = name;
			SharedFolder = sharedFolder;
			ShowStartupWizard = showStartupWizard;
			AllowDraftPrinting = allowDraftPrinting;
			UseDeliveryLog = useDeliveryLog;
			UseBankInIntegration = useBankInIntegration;
            AccountBalanceSortingMethod = accountBalanceSortingMethod;
            AccountBalancePreviewIsDefault = accountBalancePreviewIsDefault;
            AccountBalanceAgeMethod = accountBalanceAgeMethod;
            ShowAccountBalanceUnderBusinessPartners = showAccountBalanceUnderBusinessPartners;
            ShowMassdeliveryUnderSalesOpportunities = showMassdeliveryUnderSalesOpportunities;
            ShowMassDeliveryUnderSales = showMassDeliveryUnderSales;
            ShowMassDeliveryUnderPurchase = showMassDeliveryUnderPurchase;
            ShowMassDeliveryUnderBanking = showMassDeliveryUnderBanking;
            ShowMassDeliveryUnderService = showMassDeliveryUnderService;

            // The three default report events are assigned here, after the flags, though they come
            // right after sharedFolder in the parameter list; the order of assignment has no
            // effect on the result.
            DefaultAccountBalanceAction = defaultAccountBalanceAction;
			DefaultMassDeliveryAction = defaultMassDeliveryAction;
		    DefaultDunningWizardyAction = defaultDunningWizardAction;
            UseErrorLog = useErrorLog;
        }

		[B1Field("Code")] public string Code { get; set; }

		[B1Field("Name")] public string Name { get; set; }

		[B1Field("U_BOY_SHAREDIR")] public string SharedFolder { get; set; }

        [B1Field("U_BOY_SHOWSWIZARD")] public bool ShowStartupWizard { get; set; }

        /// <summary>
        /// Properties with a private setter, this one included, can only be given a value from
        /// inside the class; the constructor is the only shown code that assigns them.
        /// </summary>
        [B1Field("U_BOY_ADRFTPRINT")] public bool AllowDraftPrinting { get; private set; }

        [B1Field("U_BOY_USE_DEL_LOG")] public bool UseDeliveryLog { get; private set; }

        [B1Field("U_BOY_USE_ERR_LOG")] public bool UseErrorLog { get; private set; }

        [B1Field("U_BOY_DEFABA")] public ReportEvent DefaultAccountBalanceAction { get; set; }

        [B1Field("U_BOY_DEFMD")] public ReportEvent DefaultMassDeliveryAction { get; set; }

        [B1Field("U_BOY_DUNNING")] public ReportEvent DefaultDunningWizardyAction { get; set; }

        [B1Field("U_BOY_UBII")] public bool UseBankInIntegration { get; private set; }

		[B1Field("U_BOY_DABSM")] public AccountBalanceSortingMethod AccountBalanceSortingMethod { get; set; }

		[B1Field("U_BOY_ABPD")] public bool AccountBalancePreviewIsDefault { get; set; }

		[B1Field("U_BOY_ABABD")] public AccountBalanceAgeMethod AccountBalanceAgeMethod { get; set; }

		[B1Field("U_BOY_SHOW_AB_BP")] public bool ShowAccountBalanceUnderBusinessPartners { get; set; }

		[B1Field("U_BOY_SHOW_MD_SO")] public bool ShowMassdeliveryUnderSalesOpportunities { get; set; }

		[B1Field("U_BOY_SHOW_MD_SAL")] public bool ShowMassDeliveryUnderSales { get; set; }

		[B1Field("U_BOY_SHOW_MD_PUR")] public bool ShowMassDeliveryUnderPurchase { get; set; }

		[B1Field("U_BOY_SHOW_MD_BAN")] public bool ShowMassDeliveryUnderBanking { get; set; }

		[B1Field("U_BOY_SHOW_MD_SER")] public bool ShowMassDeliveryUnderService { get; set; }

        /// <summary>
        /// The constructor never assigns this property, ForceEmailEnabled, ForceEmail or
        /// OutlookSendUsingNewApi, so an object built with it has false for the flags and null for
        /// ForceEmail.
        /// </summary>
        [B1Field("U_BOY_USE_GEN_BACK")] public bool UseRunReportGenerationInBackground { get; private set; }

        [B1Field("U_BOY_USE_FORCE")] public bool ForceEmailEnabled { get; private set; }

        [B1Field("U_BOY_FORCE_E")] public string ForceEmail { get; private set; }

        [B1Field("U_BOY_SEND_N_API")] public bool OutlookSendUsingNewApi { get; private set; }

    }
}
