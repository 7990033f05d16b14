/*
 * Collects table and field names as string constants, grouped by nested structs, with each table's
 * column names under a nested Fields struct. The structs hold no state and serve only as named
 * groups; C# has no static struct, so new Tables() compiles but gives nothing useful. Being const,
 * each value is copied into the using code at compile time, so a changed value takes effect in
 * other assemblies only after they are rebuilt.
 */
namespace Toolbox {
  /// <summary>
  /// Names of all tables
  /// </summary>
  public struct Tables {
    #region Tables/Fields
    /// <summary>
    /// Both auto-code tables name their Ignore field "BOY_IGNORE", so the field name alone does not
    /// tell which table it belongs to; the Uid does.
    /// </summary>
    public struct AutoCodeBpConfiguration {
      public const string Uid = "BOY_TOOLBOX_ACBC";
      public struct Fields {
        public const string Ignore = "BOY_IGNORE";
      }
    }
    public struct AutoCodeImdConfiguration {
      public const string Uid = "BOY_TOOLBOX_ACIC";
      public struct Fields {
        public const string Ignore = "BOY_IGNORE";
      }
    }
    /// <summary>
    /// BusinessPartner, Employees and Items carry only a Fields struct and no Uid, and all three
    /// HideFromLists constants are the same "BOY_TB_0", so the string is told apart only by the
    /// table it is used with.
    /// </summary>
    public struct BusinessPartner {
      public struct Fields {
        public const string HideFromLists = "BOY_TB_0";
      }
    }
    public struct Employees {
      public struct Fields {
        public const string HideFromLists = "BOY_TB_0";
      }
    }
    /// <summary>
    /// Unlike the other names in this struct, this Uid starts with "@" and its fields start with
    /// "U_". The two forms give different strings, so neither can be used in place of the other.
    /// </summary>
    public struct HelpSystemEntry {
      public const string Uid = "@BOY_HELP_ENTRY";
      public struct Fields {
        public const string FormType                    = "U_BOY_FORMTYPE";
        public const string Text                        = "U_BOY_TEXT";
        public const string Description                 = "U_BOY_DESCR";
        public const string TextLink                    = "U_BOY_TXTLINK";
        public const string DisplayType                 = "U_BOY_DISTYPE";
        public const string RelatedItem                 = "U_BOY_RELITEM";
        public const string ReleatedColumn              = "U_BOY_COLUMN";
        public const string ReduceSize                  = "U_BOY_REDSIZE";
        public const string HelpEntryUid                = "U_BOY_HEUID";
      }
    }
    public struct Items {
      public struct Fields {
        public const string HideFromLists = "BOY_TB_0";
      }
    }
    public struct SalesEmployees {
      public struct Fields {
        public const string B1Username = "BOY_50_BRKO";
      }
    }
    /// <summary>
    /// Inside Tables the simple name Toolbox binds to this struct rather than to the enclosing
    /// namespace, so reaching the namespace from here needs global::Toolbox. The Uid equals
    /// MenuItems.Configuration.
    /// </summary>
    public struct Toolbox {
      public const string Uid = "BOY_TOOLBOX_CONFIG";
      /// <summary>
      /// Every value in this struct is distinct, and a new one must not repeat any of them. Several
      /// values are prefixes of others (BOY_GTA and BOY_GTAC, BOY_PW with BOY_PWB and BOY_PWL,
      /// BOY_GTNS and BOY_GTNSS), so names must be compared whole and never by prefix.
      /// </summary>
      public struct Fields {
        public const string UseArrowKeyNavigationOnPrompts  = "BOY_UAKN";
        public const string UseUpdateOpenItems              = "BOY_OPEN";
        /// <summary>
        /// The payment-means settings come in In and Out pairs: config, default tab and account,
        /// each under its own name.
        /// </summary>
        public const string UsePaymentMeansInConfig         = "BOY_BETM";
        public const string UsePaymentMeansOutConfig        = "BOY_UBET";
        public const string PaymMeansInDefaultTab           = "BOY_BTAB";
        public const string PaymMeansOutDefaultTab          = "BOY_UTAB";
        public const string PaymentMeansInAccount           = "BOY_BACT";
        public const string PaymentMeansOutAccount          = "BOY_OACT";
        public const string UseGoToNewItem                  = "BOY_GTA";
        public const string GoToNewCtrlItemTrigger          = "BOY_GTAC";
        public const string UseGoToNewBp                    = "BOY_GTF";
        public const string GoToNewCtrlBpTrigger            = "BOY_GTFC";
        public const string UseOpenWebsite                  = "BOY_WEB";
        public const string UseAutoZipCodes                 = "BOY_ZIP";
        public const string UseAutoBpNumber                 = "BOY_AFP";
        public const string UseAutoItemNumber               = "BOY_AART";
        public const string UseSaleToPurchase               = "BOY_STP";
        public const string UsePasswordGenerator            = "BOY_PW";
        public const string UseAltEnterDoc                  = "BOY_ENT";
        public const string UseAltEnterJournal              = "BOY_ENTJ";
        public const string ShowPasswordGeneratorBtn        = "BOY_PWB";
        public const string PasswordLenght                  = "BOY_PWL";
        public const string ShowWebsiteButton               = "BOY_WEBB";
        public const string UseLineSearch                   = "BOY_LINE";
        public const string UseAdvancedEditor               = "BOY_UAE";
        public const string UseDefaultJournalSeries         = "BOY_DJES";
        public const string UseJournalSeries                = "BOY_JES";
        public const string DefaultMainmenuFolder           = "BOY_DMF";
        public const string DefaultFormsettingFolder        = "BOY_DFF";
        public const string UseBpFlags                      = "BOY_BPFL";
        public const string UseDocumentFlags                = "BOY_DOFL";
        public const string UseJournalRemark                = "BOY_JR";
        public const string JournalRemarkTemplate           = "BOY_JRS";
        public const string AddressCopySystem               = "BOY_AD";
        public const string ChartOfAccountPrint             = "BOY_COAP";
        public const string EmailButton                     = "BOY_EMB";
        public const string UpdateSoPaymentTerms            = "BOY_UPT";
        public const string ValidFederalTaxIdCheck          = "BOY_VFC";
        public const string StartInNameBp                   = "BOY_SINB";
        public const string StartInDescriptionItem          = "BOY_SIDI";
        public const string StartInNameDocs                 = "BOY_SIND";
        public const string StartInNameBank                 = "BOY_SINK";
        public const string UseAutomaticSumIn               = "BOY_ATSI";
        public const string UseAutomaticSumOut              = "BOY_ATSO";
        /// <summary>
        /// These three names, "BOY_HIDB", "BOY_HIDI" and "BOY_HIDE", are separate from "BOY_TB_0"
        /// in the BusinessPartner, Items and Employees structs above; the two sets do not share any
        /// value.
        /// </summary>
        public const string HideFromListsBp                 = "BOY_HIDB";
        public const string ShowOnlyCurrentUserBPs          = "BOY_SOBP";
        public const string HideFromListsItems              = "BOY_HIDI";
        public const string HideFromListsEmployee           = "BOY_HIDE";
        public const string UseGoToNewPurchase              = "BOY_GTNP";
        public const string UseGoToNewSales                 = "BOY_GTNS";
        public const string UseQueryEnchancer               = "BOY_UQE";
        public const string GoToNewSalesFormTypes           = "BOY_GTNSS";
        public const string GoToNewPurchaseFormTypes        = "BOY_GTNPS";
        public const string UseMandatoryContactPerson       = "BOY_UMCP";
        public const string MandatoryContactPersonType      = "BOY_MCPT";
        public const string UseMandatoryBillTo              = "BOY_UMBT";
        public const string MandatoryBillToType             = "BOY_MBTT";
        public const string UseMandatoryShipTo              = "BOY_UMST";
        public const string MandatoryShipToType             = "BOY_MBST";
        public const string UseOpenCloseRemarks             = "BOY_UOCR";
        public const string BpLeadSql                       = "BOY_SBPL";
        public const string BpCustomerSql                   = "BOY_SBPC";
        public const string BpSupplierSql                   = "BOY_SBPS";
        public const string ItemSql                         = "BOY_SIM";
        /// <summary>
        /// From here on the values are longer spelled-out names instead of short codes; the
        /// longest, "BOY_USEHELPSYSTEM", has 17 characters.
        /// </summary>
        public const string BlockUndo                       = "BOY_BLOCKUNDO";
        public const string UseEnhancedLicenseAdministation = "BOY_ELICENSE";
        public const string ClosePreviousActivityOption     = "BOY_CLOSEPREV";
        public const string KeepOpenFollowUpActivity        = "BOY_OPENFOL";
        public const string ShowNumberOfAttachments         = "BOY_NUMATTACH";
        public const string DisableDocumentAddressFields    = "BOY_DISDOCADD";
        public const string UseHelpInformation              = "BOY_USEHELPSYSTEM";
        public const string LinesearchFormTypes             = "BOY_LINESEARCHFT";
        public const string BpShowOpenRelatedEntries        = "BOY_BPSORE";
        public const string ItemShowOpenRelatedEntries      = "BOY_ITSORE";
      }
    }
    /// <summary>
    /// Holds the table name and three field names; like the Toolbox table, its Uid and fields have
    /// no "@" or "U_" prefix.
    /// </summary>
    public struct UserDefined {
      public const string Uid = "BOY_TOOLBOX_UDW";
      public struct Fields {
        public const string Title                       = "BOY_TITLE";
        public const string Users                       = "BOY_USERS";
        public const string UserSettings                = "BOY_USETTINGS";
      }
    }
    #endregion "Tables/Fields"
  }
}
