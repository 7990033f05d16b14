# Stand-in for the ERP client's DI API: code generator for its business object sources.
# Generates ../src/BusinessObjectTypes.cs from objects.txt (the stand-in's business object list).
rows=[l.strip().split('|') for l in open('objects.txt') if l.strip() and not l.startswith('#')]
docs = {"oInvoices":"INV","oCreditNotes":"RIN","oDeliveryNotes":"DLN","oReturns":"RDN","oOrders":"RDR","oPurchaseInvoices":"PCH",
"oPurchaseCreditNotes":"RPC","oPurchaseDeliveryNotes":"PDN","oPurchaseReturns":"RPD","oPurchaseOrders":"POR","oQuotations":"QUT",
"oDrafts":"DRF","oDownPayments":"DPI","oPurchaseDownPayments":"DPO","oInventoryGenEntry":"IGN","oInventoryGenExit":"IGE",
"oPurchaseQuotations":"PQT","oPurchaseRequest":"PRQ","oCorrectionInvoice":"CSI","oCorrectionInvoiceReversal":"CSV",
"oCorrectionPurchaseInvoice":"CPI","oCorrectionPurchaseInvoiceReversal":"CPV"}
pays = {"oIncomingPayments":"ORCT","oVendorPayments":"OVPM","oPaymentsDrafts":"OPDF"}
o=[]
o.append("// Stand-in for the ERP client's DI API: the business object types and the object factory.")
o.append("// Generated from stubs/SAPbobsCOM/gen/objects.txt by gen/gen.py: name, object type, client table, key.")
o.append("namespace SAPbobsCOM\n{")
for name,ot,table,auto,keys,iv in rows:
    ks=", ".join('"%s"'%k for k in keys.split(','))
    a="true" if auto=="Y" else "false"
    if iv=="Y":
        o.append(f"    public partial class I{name} : StandInBusinessObject\n    {{\n        internal I{name}() : base(BoObjectTypes.{ot}, \"{table}\", {a}, {ks}) {{ Init(); }}\n\n        partial void Init();\n    }}\n")
        o.append(f"    public class {name} : I{name} {{ }}\n")
    else:
        o.append(f"    public partial class {name} : StandInBusinessObject\n    {{\n        internal {name}() : base(BoObjectTypes.{ot}, \"{table}\", {a}, {ks}) {{ Init(); }}\n\n        partial void Init();\n    }}\n")
o.append("""    public partial class IDocuments : StandInBusinessObject
    {
        internal IDocuments(BoObjectTypes type) : base(type, "O" + DocumentPrefix(type), true, "DocEntry")
        {
            Init();
        }

        partial void Init();

        /// <summary>The three letters of a document's tables: OINV/INV1 for invoices and so on.</summary>
        internal static string DocumentPrefix(BoObjectTypes type)
        {
            switch (type)
            {""")
for k,v in docs.items():
    o.append(f"                case BoObjectTypes.{k}: return \"{v}\";")
o.append("""                default: throw new System.Runtime.InteropServices.COMException("Not a document type: " + type);
            }
        }
    }

    public class Documents : IDocuments
    {
        internal Documents(BoObjectTypes type) : base(type)
        {
        }
    }

    public partial class Payments : StandInBusinessObject
    {
        internal Payments(BoObjectTypes type, string table) : base(type, table, true, "DocEntry")
        {
            Init();
        }

        partial void Init();
    }

    internal static class BusinessObjectFactory
    {
        internal static object Create(BoObjectTypes type)
        {
            switch (type)
            {
                case BoObjectTypes.BoRecordset: return new Recordset();
                case BoObjectTypes.BoBridge: return new SBObob();
                case BoObjectTypes.oUserTables: return new UserTablesMD();
                case BoObjectTypes.oUserFields: return new UserFieldsMD();
                case BoObjectTypes.oUserKeys: return new UserKeysMD();
                case BoObjectTypes.oUserObjectsMD: return new UserObjectsMD();
                case BoObjectTypes.oInventoryTransferRequest: return new StockTransfer(type, "OWTQ");
                case BoObjectTypes.oPurchaseTaxInvoice: return new TaxInvoices(type, "OTPI");""")
for k,v in docs.items():
    o.append(f"                case BoObjectTypes.{k}: return new Documents(type);")
for k,v in pays.items():
    o.append(f"                case BoObjectTypes.{k}: return new Payments(type, \"{v}\");")
for name,ot,table,auto,keys,iv in rows:
    o.append(f"                case BoObjectTypes.{ot}: return new {name}();")
o.append("""            }
            throw new System.Runtime.InteropServices.COMException("GetBusinessObject - object type " + type + " is not held by the stand-in");
        }
    }
}""")
open('../src/BusinessObjectTypes.cs','w').write("\n".join(o)+"\n")
