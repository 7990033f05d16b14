// Stand-in for the ERP client's DI API: the lines and sub-objects of business objects (each a lines
// table keyed by the object's key and LineNum), registered with their objects.
using System;
using System.Linq;

namespace SAPbobsCOM
{
    public partial class IDocuments
    {
        private Document_Lines _lines;
        private Document_SpecialLines _specialLines;
        private DocumentsAdditionalExpenses _expenses;
        private AddressExtension _addressExtension;

        partial void Init()
        {
            var prefix = DocumentPrefix(ObjectType);
            _lines = LineSet(prefix + "1", new Document_Lines());
            _specialLines = LineSet(prefix + "10", new Document_SpecialLines());
            _expenses = LineSet(prefix + "3", new DocumentsAdditionalExpenses());
            _addressExtension = LineSet(prefix + "12", new AddressExtension());
            // A new document is open and carries its object type, as the client adds it.
            Values["DocStatus"] = "O";
            Values["ObjType"] = ((int)ObjectType).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public Document_Lines Lines
        {
            get { return _lines; }
        }

        public Document_SpecialLines SpecialLines
        {
            get { return _specialLines; }
        }

        public DocumentsAdditionalExpenses Expenses
        {
            get { return _expenses; }
        }

        public AddressExtension AddressExtension
        {
            get { return _addressExtension; }
        }

        /// <summary>A document for a business partner the company does not have is refused.</summary>
        internal override string Refusal()
        {
            var cardCode = S("CardCode");
            if (cardCode.Length == 0) return null;
            var known = StandInDatabase.ColumnExists("OCRD", "CardCode") &&
                        StandInDatabase.Select("SELECT 1 FROM OCRD WHERE CardCode = @c", new System.Collections.Generic.Dictionary<string, object> { { "@c", cardCode } }).Rows.Count > 0;
            return known ? null : "Invalid BP code '" + cardCode + "'";
        }

        /// <summary>
        /// Where the caller gave none, the client fills the partner's name, DocDate (today), TaxDate and
        /// DocDueDate from it, CANCELED 'N', each line's BaseType (-1) and LineTotal, and the totals (no tax here).
        /// </summary>
        internal override void FillOnAdd()
        {
            if (S("CardName").Length == 0 && S("CardCode").Length > 0) Set("CardName", Convert.ToString(StandInDatabase.Query("SELECT CardName FROM OCRD WHERE CardCode = @c", Meta.P("@c", S("CardCode"))).Rows[0][0]));
            if (S("DocDate").Length == 0) Set("DocDate", DateTime.Today);
            if (S("TaxDate").Length == 0) Set("TaxDate", DocDate);
            if (S("DocDueDate").Length == 0) Set("DocDueDate", DocDate);
            if (S("CANCELED").Length == 0) Set("CANCELED", "N");
            var total = 0d;
            for (var i = 0; i < _lines.Count; i++)
            {
                _lines.SetCurrentLine(i);
                var r = _lines.CurrentRow;
                if (!StandInLines.Written(r)) continue;
                if (!r.ContainsKey("BaseType") || r["BaseType"] == null) _lines.BaseType = -1;
                if (!r.ContainsKey("LineTotal") || r["LineTotal"] == null) _lines.LineTotal = _lines.Quantity * _lines.Price * (1 - _lines.DiscountPercent / 100);
                total += _lines.LineTotal;
            }
            // DocTotal here is only the sum of the written lines' LineTotal. The lines in Expenses
            // are left out, and VatSum is 0, whereas the client's document total also adds the
            // document's additional expenses and tax.
            if (S("DocTotal").Length == 0) Set("DocTotal", total);
            foreach (var column in new[] { "PaidToDate", "VatSum", "VatPaid" }) if (S(column).Length == 0) Set(column, 0d);
        }
    }

    public partial class IDocument_Lines : StandInLines
    {
    }

    public class Document_Lines : IDocument_Lines
    {
    }

    public partial class IDocument_SpecialLines : StandInLines
    {
    }

    public class Document_SpecialLines : IDocument_SpecialLines
    {
    }

    public partial class IDocumentsAdditionalExpenses : StandInLines
    {
    }

    public class DocumentsAdditionalExpenses : IDocumentsAdditionalExpenses
    {
    }

    public partial class IAddressExtension : StandInLines
    {
    }

    public class AddressExtension : IAddressExtension
    {
    }

    public partial class IBusinessPartners
    {
        private ContactEmployees _contactEmployees;
        private BPAddresses _addresses;

        partial void Init()
        {
            _contactEmployees = LineSet("OCPR", new ContactEmployees());
            _addresses = LineSet("CRD1", new BPAddresses());
            // A new partner is active (not frozen, no validity period), as the client adds it.
            Values["frozenFor"] = "N";
            Values["validFor"] = "N";
        }

        public ContactEmployees ContactEmployees
        {
            get { return _contactEmployees; }
        }

        public BPAddresses Addresses
        {
            get { return _addresses; }
        }
    }

    public partial class IContactEmployees : StandInLines
    {
    }

    public class ContactEmployees : IContactEmployees
    {
    }

    public partial class IBPAddresses : StandInLines
    {
    }

    public class BPAddresses : IBPAddresses
    {
    }

    public partial class IItems
    {
        private Items_Prices _priceList;
        private ItemWarehouseInfo _whsInfo;

        partial void Init()
        {
            _priceList = LineSet("ITM1", new Items_Prices());
            _whsInfo = LineSet("OITW", new ItemWarehouseInfo());
            // A new item is active (not frozen, no validity period), as the client adds it.
            Values["frozenFor"] = "N";
            Values["validFor"] = "N";
            // A new item has a price row for every price list (OPLN), as the client gives it.
            var lists = StandInDatabase.Run("SELECT ListNum FROM OPLN ORDER BY ListNum").Rows;
            if (lists.Count > 0)
            {
                _priceList.Load(lists.Select(r =>
                {
                    var row = StandInLines.NewRow();
                    row["PriceList"] = Convert.ToInt32(r[0], System.Globalization.CultureInfo.InvariantCulture);
                    row["Price"] = 0d;
                    row["Currency"] = string.Empty;
                    return row;
                }).ToList());
            }
        }

        public Items_Prices PriceList
        {
            get { return _priceList; }
        }

        public ItemWarehouseInfo WhsInfo
        {
            get { return _whsInfo; }
        }
    }

    public partial class IItems_Prices : StandInLines
    {
    }

    public class Items_Prices : IItems_Prices
    {
    }

    public partial class IItemWarehouseInfo : StandInLines
    {
    }

    public class ItemWarehouseInfo : IItemWarehouseInfo
    {
    }

    /// <summary>The 64 yes/no properties of partners and items (columns QryGroup1..QryGroup64).</summary>
    public class ObjectProperties
    {
        private readonly StandInBusinessObject _owner;

        internal ObjectProperties(StandInBusinessObject owner)
        {
            _owner = owner;
        }

        public BoYesNoEnum this[int index]
        {
            get { return _owner.YN("QryGroup" + index); }
            set { _owner.Set("QryGroup" + index, value); }
        }
    }

    public partial class IBusinessPartners
    {
        public ObjectProperties Properties
        {
            get { return new ObjectProperties(this); }
        }
    }

    public partial class IItems
    {
        public ObjectProperties Properties
        {
            get { return new ObjectProperties(this); }
        }
    }

    public partial class Messages
    {
        private Recipients _recipients;
        private MessageDataColumns _dataColumns;

        partial void Init()
        {
            _recipients = LineSet("OAIM", new Recipients());
            _dataColumns = LineSet("ALR2", new MessageDataColumns());
        }

        public Recipients Recipients
        {
            get { return _recipients; }
        }

        /// <summary>Adds a column of linked data (one value pointing at an object) to the message.</summary>
        public void AddDataColumn(string columnName, string value, BoObjectTypes objectType, string objectKey)
        {
            if (_dataColumns.Rows.Count > 1 || _dataColumns.Rows[0].Count > 0) _dataColumns.Add();
            _dataColumns.Set4(columnName, value, objectType, objectKey);
        }
    }

    public partial class Recipients : StandInLines
    {
        public string UserCode
        {
            get { return GetString("UserCode"); }
            set { Set("UserCode", value); }
        }

        public BoYesNoEnum SendInternal
        {
            get { return GetYesNo("SendIntrnl"); }
            set { SetYesNo("SendIntrnl", value); }
        }

        public BoYesNoEnum SendEmail
        {
            get { return GetYesNo("SendEmail"); }
            set { SetYesNo("SendEmail", value); }
        }
    }

    public class MessageDataColumns : StandInLines
    {
        internal void Set4(string columnName, string value, BoObjectTypes objectType, string objectKey)
        {
            Set("ColName", columnName);
            Set("Value", value);
            Set("ObjType", (int)objectType);
            Set("KeyStr", objectKey);
        }
    }

    public partial class UserPermissionTree
    {
        private UserPermissionForms _forms;

        partial void Init()
        {
            _forms = LineSet("UPT1", new UserPermissionForms());
        }

        public UserPermissionForms UserPermissionForms
        {
            get { return _forms; }
        }
    }

    public partial class UserPermissionForms : StandInLines
    {
        public string FormType
        {
            get { return GetString("FormType"); }
            set { Set("FormType", value); }
        }
    }

    public partial class Users
    {
        private UserPermission _permission;

        partial void Init()
        {
            _permission = LineSet("USR3", new UserPermission());
        }

        public UserPermission UserPermission
        {
            get { return _permission; }
        }
    }

    public partial class UserPermission : StandInLines
    {
        public string PermissionID
        {
            get { return GetString("PermId"); }
            set { Set("PermId", value); }
        }

        public BoPermission Permission
        {
            get { return GetEnum<BoPermission>("Permission"); }
            set { SetEnum("Permission", value); }
        }
    }

    public partial class IProductionOrders
    {
        private ProductionOrders_Lines _lines;

        partial void Init()
        {
            _lines = LineSet("WOR1", new ProductionOrders_Lines());
        }

        public ProductionOrders_Lines Lines
        {
            get { return _lines; }
        }
    }

    public partial class ProductionOrders_Lines : StandInLines
    {
    }

    public partial class StockTransfer
    {
        private StockTransfer_Lines _lines;

        /// <summary>An inventory transfer request (OWTQ/WTQ1) is a stock transfer of its own table.</summary>
        internal StockTransfer(BoObjectTypes type, string table) : base(type, table, true, "DocEntry")
        {
            Init();
        }

        partial void Init()
        {
            _lines = LineSet(Table.Substring(1) + "1", new StockTransfer_Lines());
        }

        public StockTransfer_Lines Lines
        {
            get { return _lines; }
        }
    }

    public partial class StockTransfer_Lines : StandInLines
    {
    }

    public partial class SalesOpportunities
    {
        private SalesOpportunitiesLines _lines;

        partial void Init()
        {
            _lines = LineSet("OPR1", new SalesOpportunitiesLines());
        }

        public SalesOpportunitiesLines Lines
        {
            get { return _lines; }
        }
    }

    public partial class SalesOpportunitiesLines : StandInLines
    {
    }

    public partial class Attachments2
    {
        private Attachments2_Lines _lines;

        partial void Init()
        {
            _lines = LineSet("ATC1", new Attachments2_Lines());
        }

        public Attachments2_Lines Lines
        {
            get { return _lines; }
        }
    }

    public partial class Attachments2_Lines : StandInLines
    {
    }

    public partial class IItems
    {
        public void set_Properties(int index, BoYesNoEnum value)
        {
            Set("QryGroup" + index, value);
        }
    }

    public partial class TaxInvoices
    {
        /// <summary>A purchase tax invoice (OTPI) is a tax invoice of its own table.</summary>
        internal TaxInvoices(BoObjectTypes type, string table) : base(type, table, true, "DocEntry")
        {
            Init();
        }
    }

    public partial class IBusinessPartners
    {
        private BPAccountReceivablePayble _accounts;
        private BPPaymentMethods _paymentMethods;
        private IntrastatExtension _intrastat;

        /// <summary>Control accounts (CRD3), payment methods (CRD2) and intrastat data (CRD6) of the partner.</summary>
        public BPAccountReceivablePayble AccountRecivablePayables
        {
            get { return _accounts ?? (_accounts = LineSet("CRD3", new BPAccountReceivablePayble())); }
        }

        public BPPaymentMethods BPPaymentMethods
        {
            get { return _paymentMethods ?? (_paymentMethods = LineSet("CRD2", new BPPaymentMethods())); }
        }

        public IntrastatExtension IntrastatExtension
        {
            get { return _intrastat ?? (_intrastat = LineSet("CRD6", new IntrastatExtension())); }
        }
    }

    public partial class IItems
    {
        private IntrastatExtension _intrastat;

        /// <summary>Intrastat data of the item (ITM10).</summary>
        public IntrastatExtension IntrastatExtension
        {
            get { return _intrastat ?? (_intrastat = LineSet("ITM10", new IntrastatExtension())); }
        }
    }

    public partial class IEmployeesInfo
    {
        private EmployeeRolesInfo _roles;

        /// <summary>Roles of the employee (HEM6).</summary>
        public EmployeeRolesInfo EmployeeRolesInfo
        {
            get { return _roles ?? (_roles = LineSet("HEM6", new EmployeeRolesInfo())); }
        }
    }

    public partial class BPAccountReceivablePayble : StandInLines
    {
    }

    public partial class BPPaymentMethods : StandInLines
    {
    }

    public partial class IntrastatExtension : StandInLines
    {
    }

    public partial class EmployeeRolesInfo : StandInLines
    {
    }

    /// <summary>The batch and serial number allocations of a document line (kept with the line in memory).</summary>
    public partial class IDocument_Lines
    {
        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<System.Collections.Generic.Dictionary<string, object>, BatchNumbers> _batches =
            new System.Runtime.CompilerServices.ConditionalWeakTable<System.Collections.Generic.Dictionary<string, object>, BatchNumbers>();

        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<System.Collections.Generic.Dictionary<string, object>, SerialNumbers> _serials =
            new System.Runtime.CompilerServices.ConditionalWeakTable<System.Collections.Generic.Dictionary<string, object>, SerialNumbers>();

        public BatchNumbers BatchNumbers
        {
            get { return _batches.GetValue(CurrentRow, r => new BatchNumbers()); }
        }

        public SerialNumbers SerialNumbers
        {
            get { return _serials.GetValue(CurrentRow, r => new SerialNumbers()); }
        }
    }

    public partial class BatchNumbers : StandInLines
    {
    }

    public partial class SerialNumbers : StandInLines
    {
    }

    /// <summary>The invoices a payment pays (RCT2/VPM2/PDF2).</summary>
    public partial class Payments
    {
        private Payments_Invoices _invoices;

        partial void Init()
        {
            _invoices = LineSet(Table == "ORCT" ? "RCT2" : Table == "OVPM" ? "VPM2" : "PDF2", new Payments_Invoices());
        }

        public Payments_Invoices Invoices
        {
            get { return _invoices; }
        }

        /// <summary>Cancels a loaded payment as of today (Canceled = 'Y').</summary>
        public int CancelbyCurrentSystemDate()
        {
            return Cancel();
        }
    }

    public partial class Payments_Invoices : StandInLines
    {
    }

    /// <summary>The members of a team (TEM1).</summary>
    public partial class Teams
    {
        private TeamMembers _members;

        partial void Init()
        {
            _members = LineSet("TEM1", new TeamMembers());
        }

        public TeamMembers TeamMembers
        {
            get { return _members; }
        }
    }

    public partial class TeamMembers : StandInLines
    {
    }

    /// <summary>The translations of a field value (MLT1).</summary>
    public partial class MultiLanguageTranslations
    {
        private TranslationsInUserLanguages _translations;

        partial void Init()
        {
            _translations = LineSet("MLT1", new TranslationsInUserLanguages());
        }

        public TranslationsInUserLanguages TranslationsInUserLanguages
        {
            get { return _translations; }
        }
    }

    public partial class TranslationsInUserLanguages : StandInLines
    {
    }
}
