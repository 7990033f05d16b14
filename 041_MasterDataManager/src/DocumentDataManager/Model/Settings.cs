/*
 * Bundles the options for a batch document update into header, content, logistics, accounting,
 * user-defined field and advanced sections, plus the transaction flag.
 * DocumentManagerController.Execute reads UseTransActions directly and hands the whole object to
 * DocumentOptionSetter. Many values come paired with a Change flag sharing their name prefix.
 * Properties are set through constructors and have private setters, except BpProjectChange.
 */
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.DocumentDataManager.Model
{
    /// <summary>
    /// Top-level settings object; each section is passed in already built and stored exactly as
    /// given, with no null checks.
    /// </summary>
    public class DocumentManagerSettings
    {
        public DocumentManagerSettingsHeader Header { get; private set; }
        public DocumentManagerSettingsContent Content { get; private set; }
        public DocumentManagerSettingsLogistics Logistics { get; private set; }
        public DocumentManagerSettingsAccounting Accounting { get; private set; }
        public ManagerSettingsUdf Udfs { get; private set; }
        public SettingsAdvanced Advanced { get; private set; }

        /// <summary>
        /// Read by Execute: when true, the whole batch runs in one transaction that is committed
        /// only if no document failed.
        /// </summary>
        public bool UseTransActions { get; private set; }

        public DocumentManagerSettings(DocumentManagerSettingsHeader header, DocumentManagerSettingsContent content, DocumentManagerSettingsLogistics logistics, DocumentManagerSettingsAccounting accounting, ManagerSettingsUdf udfs, SettingsAdvanced advanced, bool useTransActions)
        {
            Header = header;
            Content = content;
            Logistics = logistics;
            Accounting = accounting;
            Udfs = udfs;
            Advanced = advanced;

            UseTransActions = useTransActions;
        }

    }

    /// <summary>
    /// Accounting options; the project, cancelation date, required date and federal tax ID carry
    /// Change flags, while PaymentTerms, PaymentMethod and Indicator have none.
    /// </summary>
    public class DocumentManagerSettingsAccounting
    {
        public int PaymentTerms { get; private set; }
        public string PaymentMethod { get; private set; }
        public string BpProject { get; private set; }

        /// <summary>
        /// The only property in these classes with a public setter, so it can still be changed
        /// after construction.
        /// </summary>
        public bool BpProjectChange { get; set; }

        public System.DateTime CancelationDate { get; private set; }
        public bool CancelationDateChange { get; private set; }

        public System.DateTime RequiredDate { get; private set; }
        public bool RequiredDateChange { get; private set; }

        public string Indicator { get; private set; }

        public string FederalTaxId { get; private set; }
        public bool FederalTaxIdChange { get; private set; }

        public DocumentManagerSettingsAccounting(int paymentTerms, string paymentMethod, string bpProject, bool bpProjectChange, System.DateTime cancelationDate, bool cancelationDateChange, System.DateTime requiredDate, bool requiredDateChange, string indicator, string federalTaxId, bool federalTaxIdChange)
        {
            PaymentTerms = paymentTerms;
            PaymentMethod = paymentMethod;
            BpProject = bpProject;
            BpProjectChange = bpProjectChange;
            CancelationDate = cancelationDate;
            CancelationDateChange = cancelationDateChange;
            RequiredDate = requiredDate;
            RequiredDateChange = requiredDateChange;
            Indicator = indicator;
            FederalTaxId = federalTaxId;
            FederalTaxIdChange = federalTaxIdChange;
        }
    }

    /// <summary>
    /// Holds a single integer option and nothing else.
    /// </summary>
    public class DocumentManagerSettingsContent
    {
        public int SummaryType { get; private set; }

        public DocumentManagerSettingsContent(int summaryType)
        {
            SummaryType = summaryType;
        }
    }

    /// <summary>
    /// Header options; the due, document and posting dates, the discount and the comment each carry
    /// a Change flag, while SalesEmployee has none.
    /// </summary>
    public class DocumentManagerSettingsHeader
    {
        public System.DateTime DueDate { get; private set; }
        public bool DueDateChange { get; private set; }

        public System.DateTime DocumentDate { get; private set; }
        public bool DocumentDateChange { get; private set; }

        public System.DateTime PostingDate { get; private set; }
        public bool PostingDateChange { get; private set; }

        public int SalesEmployee { get; private set; }

        /// <summary>
        /// Kept as a double, so fractional discount values pass through unchanged.
        /// </summary>
        public double Discount { get; private set; }
        public bool DiscountChange { get; private set; }

        public string Comment { get; private set; }
        public bool CommentChange { get; private set; }

        public DocumentManagerSettingsHeader(System.DateTime dueDate, bool dueDateChange, System.DateTime documentDate, bool documentDateChange, System.DateTime postingDate, bool postingDateChange, int salesEmployee, double discount, bool discountChange, string comment, bool commentChange)
        {
            DueDate = dueDate;
            DueDateChange = dueDateChange;
            DocumentDate = documentDate;
            DocumentDateChange = documentDateChange;
            PostingDate = postingDate;
            PostingDateChange = postingDateChange;
            SalesEmployee = salesEmployee;
            Discount = discount;
            DiscountChange = discountChange;
            Comment = comment;
            CommentChange = commentChange;
        }


    }

    /// <summary>
    /// Logistics options; the pick-and-pack remark, channel name and tracking number carry Change
    /// flags, while the integer options, including BpChannelContact, ShippingType and Language,
    /// have none.
    /// </summary>
    public class DocumentManagerSettingsLogistics
    {
        public int PrintPickingList { get; private set; }
        public int Approved { get; private set; }
        public int AllowPartialDelivery { get; private set; }

        public string PickAndPackRemark { get; private set; }
        public bool PickAndPackRemarkChange { get; private set; }

        public string BpChannelName { get; private set; }
        public bool BpChannelNameChange { get; private set; }

        public int BpChannelContact { get; private set; }
        public int ShippingType { get; private set; }
        public int Language { get; private set; }

        public string TrackingNumber { get; private set; }
        public bool TrackingNumberChange { get; private set; }

        public DocumentManagerSettingsLogistics(int printPickingList, int approved, int allowPartialDelivery, string pickAndPackRemark, bool pickAndPackRemarkChange, string bpChannelName, bool bpChannelNameChange, int bpChannelContact, int shippingType, int language, string trackingNumber, bool trackingNumberChange)
        {
            PrintPickingList = printPickingList;
            Approved = approved;
            AllowPartialDelivery = allowPartialDelivery;
            PickAndPackRemark = pickAndPackRemark;
            PickAndPackRemarkChange = pickAndPackRemarkChange;
            BpChannelName = bpChannelName;
            BpChannelNameChange = bpChannelNameChange;
            BpChannelContact = bpChannelContact;
            ShippingType = shippingType;
            Language = language;
            TrackingNumber = trackingNumber;
            TrackingNumberChange = trackingNumberChange;
        }
    }
}
