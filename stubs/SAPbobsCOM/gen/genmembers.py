# Stand-in for the ERP client's DI API: code generator for its business object sources.
# Generates ../src/BusinessObjectMembers.cs from members.spec: "Class|Property|Type|Column" (column of the
# object's client table, or of its lines table for line collections).
lines_classes={"IDocument_Lines","IAddressExtension","IItemWarehouseInfo","IItems_Prices","IContactEmployees","IBPAddresses",
 "IDocumentsAdditionalExpenses","IDocument_SpecialLines","StockTransfer_Lines","SalesOpportunitiesLines","Attachments2_Lines","ProductionOrders_Lines","BPAccountReceivablePayble","BPPaymentMethods","EmployeeRolesInfo","IntrastatExtension","Recipients","UserPermissionForms","UserPermission","BatchNumbers","SerialNumbers","Payments_Invoices","TeamMembers","TranslationsInUserLanguages"}
codes={"BoCardTypes":"CSL","BoStatus":"OCPD","BoDocumentTypes":"IS","BoDocLineType":"RT","PrintStatusEnum":"NYR","BoGLMethods":"WCL","BoTaxTypes":"YNU",
 "BoYesNoEnum":None,"BoSoOsStatus":"OC","BoSoStatus":"OC","BoAddressType":"SB","BoProductionOrderStatusEnum":"PRLC"}
import collections
by=collections.OrderedDict()
for l in open('members.spec'):
    l=l.strip()
    if not l or l.startswith('#'): continue
    c,m,t,col=l.split('|')
    by.setdefault(c,[]).append((m,t,col))
o=["// Stand-in for the ERP client's DI API: properties of business objects and their lines, as the add-on",
"// uses them. Each property is a column of the object's client table (or lines table).",
"// Generated from stubs/SAPbobsCOM/gen/members.spec by gen/genmembers.py.","using System;","","namespace SAPbobsCOM","{"]
for c,ms in by.items():
    o.append(f"    public partial class {c}")
    o.append("    {")
    isl = c in lines_classes
    for m,t,col in ms:
        cd = codes.get(t)
        cds = f', "{cd}"' if cd else ""
        if isl:
            g={"string":f'GetString("{col}")',"int":f'GetInt("{col}")',"double":f'GetDouble("{col}")',"DateTime":f'GetDate("{col}")'}.get(t, f'GetEnum<{t}>("{col}"{cds})')
            st=f'Set("{col}", value)' if t in ("string","int","double","DateTime") else f'SetEnum("{col}", value{cds})'
        else:
            g={"string":f'S("{col}")',"int":f'I("{col}")',"double":f'Dbl("{col}")',"DateTime":f'Dt("{col}")',"BoYesNoEnum":f'YN("{col}")'}.get(t, f'E<{t}>("{col}"{cds})')
            st=f'Set("{col}", value)' if t in ("string","int","double","DateTime","BoYesNoEnum") or not cd else f'Set("{col}", value, "{cd}")'
        o.append(f"        public {t} {m} {{ get {{ return {g}; }} set {{ {st}; }} }}")
    o.append("    }")
    o.append("")
o[-1]="}"
open('../src/BusinessObjectMembers.cs','w').write("\n".join(o)+"\n")
