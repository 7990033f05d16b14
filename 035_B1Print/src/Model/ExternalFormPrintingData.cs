/*
 * Carries what one print run needs about a single source record: the print source, the table, the
 * business partner code and an optional language code. It also carries exactly one kind of
 * payload: document, account balance, dunning wizard or custom data. The base constructor fills
 * the first three payloads with placeholder values, and each overload chains to it and then
 * replaces one of them. BpCardCodeConsolidated looks up the partner's father card on first read
 * and reuses that answer afterwards.
 */
using SBO.DataAccess;

namespace B1Print.Model
{
    public class ExternalFormPrintingData
    {
        public ExternalFormPrintingData(ExternalPrintSource externalPrintSource, string table, string bpCardCode, int? langCode)
        {
            ExternalPrintSource = externalPrintSource;
            Table = table;
            BpCardCode = bpCardCode;
            LangCode = langCode;
            // The placeholders keep these properties non-null: a key of "<<NO ACCOUNT BALANCE
            // DATA>>" with null run options, DocEntry and DocNum of -1, and a dunning entry with
            // ids of -1, empty strings and DateTime.MinValue dates.
            AccountBalanceData = new AccountBalanceData("<<NO ACCOUNT BALANCE DATA>>", null);
            DocumentData = new DocumentData(-1, -1);
            DunningWizardData = new DunningWizardData(-1, string.Empty, -1, string.Empty, System.DateTime.MinValue, System.DateTime.MinValue);
        }

        public int? LangCode { get; private set; }

        public DocumentData DocumentData { get; set; }

        public AccountBalanceData AccountBalanceData { get; set; }

        public DunningWizardData DunningWizardData { get; set; }

        /// <summary>
        /// The base constructor has no placeholder for this property, so it stays null unless the
        /// CustomPrintingData overload is used.
        /// </summary>
        public CustomPrintingData CustomPrintingData { get; set; }

        /// <summary>
        /// After ": this(...)" runs, only DocumentData is replaced; the account balance and dunning
        /// placeholders from the base constructor stay in place.
        /// </summary>
        public ExternalFormPrintingData(ExternalPrintSource externalPrintSource, string table, string bpCardCode, int? langCode, DocumentData documentData) : this(externalPrintSource, table, bpCardCode, langCode)
        {
            DocumentData = documentData;
        }

        public ExternalFormPrintingData(
            ExternalPrintSource externalPrintSource,
            string table,
            string bpCardCode,
            int? langCode,
            AccountBalanceData accountBalanceData)
            : this(externalPrintSource, table, bpCardCode, langCode)
        {
            AccountBalanceData = accountBalanceData;
        }

        public ExternalFormPrintingData(
            ExternalPrintSource externalPrintSource,
            string table,
            string bpCardCode,
            int? langCode,
            DunningWizardData dunningWizardData)
            : this(externalPrintSource, table, bpCardCode, langCode)
        {
            DunningWizardData = dunningWizardData;
        }

        public ExternalFormPrintingData(
            ExternalPrintSource externalPrintSource,
            string table,
            string bpCardCode,
            int? langCode,
            CustomPrintingData customPrintingData)
            : this(externalPrintSource, table, bpCardCode, langCode)
        {
            CustomPrintingData = customPrintingData;
        }

        public ExternalPrintSource ExternalPrintSource { get; private set; }

        public string Table { get; private set; }

        public string BpCardCode { get; private set; }

        /// <summary>
        /// Null means the value has not been looked up yet; a lookup that returns null is therefore
        /// run again on the next read.
        /// </summary>
        private string _bpCardCodeConsolidatedCache = null;
        public string BpCardCodeConsolidated
        {
            get
            {
                if (_bpCardCodeConsolidatedCache == null)
                {
                    // ISNULL gives the partner's father card when one is set and the partner's own
                    // code when it is not. For example, card C100 with father card C001 gives
                    // "C001", and C100 with no father card gives "C100".
                    IDataLayerCommand c = new DataLayerCommand(@"SELECT ISNULL(FatherCard, CardCode) FROM OCRD WHERE CardCode = @CardCode");
                    c.AddParameter("@CardCode", BpCardCode);
                    // The cached value is never cleared, and BpCardCode has a private setter, so
                    // the cached value always matches the code this object was built with.
                    _bpCardCodeConsolidatedCache = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(c);
                }

                return _bpCardCodeConsolidatedCache;
            }
        }
    }

    public class CustomPrintingData
    {
        public string DocKey { get; set; }

        public string ContactCode { get; private set; }
  
        public string FormType { get; set; }

        public string Table { get; set; }

        public string PrimaryFieldUid { get; private set; }

        public CustomPrintingData(string docKey, string contactCode, string formType, string table, string primaryFieldUid)
        {
            DocKey = docKey;
            ContactCode = contactCode;
            FormType = formType;
            Table = table;
            PrimaryFieldUid = primaryFieldUid;
        }
    }

    public class DocumentData
    {
        public string ItemCode { get; set; }

        public int DocEntry { get; private set; }
        public int DocNum { get; private set; }

        public DocumentData(int docEntry, int docNum)
        {
            DocEntry = docEntry;
            DocNum = docNum;
        }

        /// <summary>
        /// This constructor leaves DocEntry and DocNum at 0, not the -1 used by the placeholder,
        /// and ItemCode stays null when the other constructor is used.
        /// </summary>
        public DocumentData(string itemCode)
        {
            ItemCode = itemCode;
        }
    }

    public class DunningWizardData
    {
        /// <summary>
        ///     The text form of the letter level, as opposed to the letter level number stored in the letter number.
        /// </summary>
        public string LetterLevel { get; private set; }

        public int WizardId { get; private set; }

        public string WizardName { get; private set; }

        public int LetterNum { get; private set; }

        public System.DateTime DueDate { get; private set; }

        public System.DateTime ToDueDate { get; private set; }

        public DunningWizardData(int wizardId, string wizardName, int letterNum, string letterLevel, System.DateTime dueDate, System.DateTime toDueDate)
        {
            WizardId = wizardId;
            WizardName = wizardName;
            LetterNum = letterNum;
            LetterLevel = letterLevel;
            DueDate = dueDate;
            ToDueDate = toDueDate;
        }
    }

    public class AccountBalanceData
    {
        /// <summary>
        /// Code in the same assembly can still change the key after construction, for example to
        /// overwrite the placeholder key.
        /// </summary>
        public string PayInFormKey { get; internal set; }        

        public AccountBalanceRunOptions AccountBalanceRunOptions { get; set; }

        public AccountBalanceData(string payInFormKey, AccountBalanceRunOptions accountBalanceRunOptions)
        {
            PayInFormKey = payInFormKey;
            AccountBalanceRunOptions = accountBalanceRunOptions;
        }
    }
}
