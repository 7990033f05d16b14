/*
 * Reads user-defined tables, keys, fields and objects through DataLayer.ObjectGenerator and
 * returns them as lists. Tables, fields and objects become view models, each built with false as
 * its first constructor argument; keys are returned as the definitions themselves. Fields and keys
 * are sorted by ShouldBeAddedToUdfList, which first drops tables on an ignore list and then passes
 * the table name through a chain of Check helpers that map known table names to a module label.
 * The chain threads one result string: the first helper that sets it wins, and CheckOther falls
 * back to the raw table name. An empty label therefore means "ignored", and that is how
 * GetUserDefinedFields and GetUserDefinedKeys decide what to keep. The class holds no fields, so
 * the public methods can be called in any order and each call reads the records afresh.
 */
using MetaDataMassRemover.Model;
using MetaDataMassRemover2.Model;
using SBO.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;

namespace MetaDataMassRemover.Control
{
    /// <summary>
    /// Stateless controller: every public method fetches its records on each call and builds a new
    /// list, so results are not cached between calls.
    /// </summary>
    public class MetaDataController
    {
        /// <summary>
        /// Returns one UdtViewModel per record, in the order GetRecords yields them. Unlike fields
        /// and keys, tables are not filtered by the ignore list or given a module label.
        /// </summary>
        public List<UdtViewModel> GetUserDefinedTables()
        {
            // The explicit cast needs GetRecords to return an actual List<UdtDefinition> at run
            // time; any other collection type throws InvalidCastException, and a null result makes
            // the foreach below throw NullReferenceException.
            var data = (List<UdtDefinition>)DataLayer.ObjectGenerator<UdtDefinition>.GetRecords();
            var result = new List<UdtViewModel>();
            foreach (var item in data)
            {
                // TableName, Description and UsedInObject are passed straight through without
                // checks, so empty or null values from the records reach the view model as they
                // are.
                result.Add(new UdtViewModel(false, item.TableName, item.Description, item.UsedInObject));
            }

            return result;
        }

        /// <summary>
        /// Returns the raw UdkDefinition records, keeping only keys whose table is not ignored. No
        /// "@" filter is applied here, unlike GetUserDefinedFields, so keys on user tables stay in
        /// unless their name hits the ignore rules. A null TableName throws inside
        /// CheckShouldBeIgnored.
        /// </summary>
        public List<UdkDefinition> GetUserDefinedKeys()
        {
            var data = (List<UdkDefinition>)DataLayer.ObjectGenerator<UdkDefinition>.GetRecords();
            // The label itself is discarded; only its emptiness matters. For a non-empty name,
            // ShouldBeAddedToUdfList returns empty only when CheckShouldBeIgnored matched, because
            // CheckOther otherwise returns the name itself. Example: "ORDR" is kept, "OINV" is
            // dropped as ignored, "ACRD" is dropped by the "A" prefix rule.
            return data
                .Where(x => this.ShouldBeAddedToUdfList(x.TableName) != string.Empty)
                .ToList();
        }

        /// <summary>
        /// Builds view models only for fields on system tables, attaching the module label that
        /// ShouldBeAddedToUdfList works out from TableId.
        /// </summary>
        public List<UdfViewModel> GetUserDefinedFields()
        {
            var data = (List<UdfDefinition>)DataLayer.ObjectGenerator<UdfDefinition>.GetRecords();
            // A TableId starting with "@" is dropped here, so fields on user-defined tables never
            // reach the module mapping. This is deferred LINQ, so the filter runs as the foreach
            // below iterates.
            var systemTableFields = data.Where(x => !x.TableId.StartsWith("@"));
            var result = new List<UdfViewModel>();
            foreach (var item in systemTableFields)
            {
                // Example traces: "RDR1" gives "Marketing Documents - Rows"; "OCRD" gives "Master
                // Data - Business Partner - Business Partner"; an unknown "ZZZ1" gives "ZZZ1"
                // through CheckOther; "JDT1" is on the ignore list and gives an empty string.
                string module = this.ShouldBeAddedToUdfList(item.TableId);
                // An empty module means the table was ignored, so the field is left out of the
                // result rather than listed with a blank module.
                if (string.IsNullOrEmpty(module))
                {
                    continue;
                }

                // Argument order must match the UdfViewModel constructor: the flag, alias,
                // description, table, field id, related UDO, related field, related table, and
                // finally the computed module label.
                result.Add(new UdfViewModel(
                    false,
                    item.AliasId,
                    item.Description,
                    item.TableId,
                    item.FieldId,
                    item.RelatedUdo,
                    item.RelatedField,
                    item.RelatedTable,
                    module));
            }

            return result;
        }

        /// <summary>
        /// Maps each user-defined object to a view model with a readable type label. The whole call
        /// fails if any single record has a type outside the two handled cases.
        /// </summary>
        public List<UdoViewModel> GetUserDefinedObjects()
        {
            var data = (List<UdoDefinition>)DataLayer.ObjectGenerator<UdoDefinition>.GetRecords();
            var result = new List<UdoViewModel>();
            foreach (var item in data)
            {
                string type;

                // Only master data and document objects are translated; the labels are fixed
                // strings shown as they are.
                switch (item.Type)
                {
                    case BoUDOObjType.boud_MasterData:
                        type = "Master Data";
                        break;
                    case BoUDOObjType.boud_Document:
                        type = "Document";
                        break;
                    // Any other BoUDOObjType value throws ArgumentOutOfRangeException and aborts
                    // the loop, so the caller gets no partial list.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Code, Name and TableName are copied from the record; type carries the label
                // chosen by the switch above.
                result.Add(new UdoViewModel(false, item.Code, item.Name, item.TableName, type));
            }

            return result;
        }

        /// <summary>
        /// Works out the module label for a table name. An empty string means the table should not
        /// appear; any non-empty name that is not ignored gets a non-empty label, either a mapped
        /// one or the name itself.
        /// </summary>
        private string ShouldBeAddedToUdfList(string table)
        {
            // Starting from empty matters: each helper in the chain treats empty as "not yet
            // matched" and only then tries its own table list.
            string result = string.Empty;

            // The ignore check has to run before the chain, since CheckOther fills in the table
            // name for anything unmatched and the chain would otherwise never return empty.
            if (this.CheckShouldBeIgnored(table))
            {
                return result;
            }

            // Order of the helpers decides which label wins if a name appears in more than one
            // list; once a helper sets result, every later helper returns it unchanged.
            result = this.CheckMasterData(table, result);
            result = this.CheckMarketingDocuments(table, result);
            result = this.CheckPayments(table, result);
            result = this.CheckProduction(table, result);
            result = this.CheckAccounting(table, result);
            result = this.CheckCosting(table, result);
            result = this.CheckBudget(table, result);
            result = this.CheckOpportunities(table, result);
            result = this.CheckService(table, result);
            result = this.CheckInventory(table, result);
            result = this.CheckFixedAssets(table, result);
            result = this.CheckWorkflow(table, result);
            result = this.CheckProjectManagement(table, result);
            // CheckOther must stay last, because it turns any still-empty result into the table
            // name and would hide every helper placed after it.
            result = this.CheckOther(table, result);
            return result;
        }

        /// <summary>
        /// True when a table is excluded from the field and key lists. Matching is exact and
        /// case-sensitive; a null table throws NullReferenceException on StartsWith.
        /// </summary>
        private bool CheckShouldBeIgnored(string table)
        {
            // The ordinal comparison makes this prefix rule case-sensitive, so "ACRD" is ignored
            // while "acrd" falls through to the switch below.
            if (table.StartsWith("A", StringComparison.Ordinal))
            {
                return true;
            }

            // The string switch matches whole names only, so a name like "RDR14" is not ignored
            // just because a shorter listed name shares its prefix; every name not listed falls
            // through to false.
            switch (table)
            {
                case "BTF2":
                case "BTNT":
                case "BTNT1":
                case "CIN1":
                case "CIN3":
                case "CIN5":
                case "CIN6":
                case "CIN7":
                case "CPI1":
                case "CPI14":
                case "CPI3":
                case "CPI5":
                case "CPI6":
                case "CPI7":
                case "CPV1":
                case "CPV14":
                case "CPV3":
                case "CPV5":
                case "CPV6":
                case "CPV7":
                case "CSI1":
                case "CSI14":
                case "CSI3":
                case "CSI5":
                case "CSI6":
                case "CSI7":
                case "CSV1":
                case "CSV14":
                case "CSV3":
                case "CSV5":
                case "CSV6":
                case "CSV7":
                case "DLN1":
                case "DLN14":
                case "DLN3":
                case "DLN5":
                case "DLN6":
                case "DLN7":
                case "DPI1":
                case "DPI14":
                case "DPI3":
                case "DPI5":
                case "DPI6":
                case "DPI7":
                case "DPO1":
                case "DPO14":
                case "DPO3":
                case "DPO5":
                case "DPO6":
                case "DPO7":
                case "DRF1":
                case "DRF14":
                case "DRF3":
                case "DRF5":
                case "DRF6":
                case "DRF7":
                case "FTR1":
                case "ICD1":
                case "ICD2":
                case "IEI1":
                case "IEI14":
                case "IEI3":
                case "IEI5":
                case "IEI6":
                case "IEI7":
                case "IGE1":
                case "IGE14":
                case "IGE3":
                case "IGE5":
                case "IGE6":
                case "IGE7":
                case "IGN1":
                case "IGN14":
                case "IGN3":
                case "IGN5":
                case "IGN6":
                case "IGN7":
                case "INC1":
                case "INC2":
                case "INC1V":
                case "INC2V":
                case "INV1":
                case "INV14":
                case "INV3":
                case "INV5":
                case "INV6":
                case "INV7":
                case "IOD1":
                case "IPD1":
                case "IPD2":
                case "JDT1":
                case "JDT2":
                case "MDP1":
                case "OACQ":
                case "OBTN":
                case "OCIN":
                case "OCPI":
                case "OCPV":
                case "OCRG":
                case "OCRN":
                case "OCSI":
                case "OCSV":
                case "ODBN":
                case "ODLN":
                case "ODPI":
                case "ODPO":
                case "ODRF":
                case "ODSN":
                case "ODWZ":
                case "OEI1":
                case "OEI14":
                case "OEI3":
                case "OEI5":
                case "OEI6":
                case "OEI7":
                case "OFTR":
                case "OIBT":
                case "OICD":
                case "OIEI":
                case "OIGE":
                case "OIGN":
                case "OINC":
                case "OINV":
                case "OIOD":
                case "OIPD":
                case "OJDT":
                case "OMDP":
                case "OMDR":
                case "OOEI":
                case "OPCH":
                case "OPDN":
                case "OPOR":
                case "OPQT":
                case "OPRQ":
                case "OQUT":
                case "ORDN":
                case "ORIN":
                case "ORPC":
                case "ORPD":
                case "ORTI":
                case "OSRN":
                case "OWTQ":
                case "OWTR":
                case "PCH1":
                case "PCH14":
                case "PCH3":
                case "PCH5":
                case "PCH6":
                case "PCH7":
                case "PDF1":
                case "PDF2":
                case "PDF3":
                case "PDF4":
                case "PDF6":
                case "PDF7":
                case "PDN1":
                case "PDN14":
                case "PDN3":
                case "PDN5":
                case "PDN6":
                case "PDN7":
                case "PHA1":
                case "PHA2":
                case "POR1":
                case "POR14":
                case "POR3":
                case "POR5":
                case "POR6":
                case "POR7":
                case "PQT1":
                case "PQT14":
                case "PQT3":
                case "PQT5":
                case "PQT6":
                case "PQT7":
                case "PRQ1":
                case "PRQ14":
                case "PRQ3":
                case "PRQ5":
                case "PRQ6":
                case "PRQ7":
                case "QUT1":
                case "QUT14":
                case "QUT3":
                case "QUT5":
                case "QUT6":
                case "QUT7":
                case "RCC4":
                case "RDN1":
                case "RDN14":
                case "RDN3":
                case "RDN5":
                case "RDN6":
                case "RDN7":
                case "RIN1":
                case "RIN14":
                case "RIN3":
                case "RIN5":
                case "RIN6":
                case "RIN7":
                case "RPC1":
                case "RPC14":
                case "RPC3":
                case "RPC5":
                case "RPC6":
                case "RPC7":
                case "RPD1":
                case "RPD14":
                case "RPD3":
                case "RPD5":
                case "RPD6":
                case "RPD7":
                case "RTI1":
                case "SITM":
                case "SITW":
                case "SRNT":
                case "SRNT1":
                case "UBTN":
                case "UITM":
                case "UITW":
                case "USRN":
                case "VPM1":
                case "VPM2":
                case "VPM3":
                case "VPM4":
                case "VPM6":
                case "VPM7":
                case "WTQ1":
                case "WTQ14":
                case "WTQ3":
                case "WTQ5":
                case "WTQ6":
                case "WTQ7":
                case "WTR1":
                case "WTR14":
                case "WTR3":
                case "WTR5":
                case "WTR6":
                case "WTR7":
                case "UWKO":
                case "UWKO1":
                case "UWOR":
                case "UWOR1":
                case "WOR3":
                case "OVPM":
                case "OPDF":
                    return true;
            }

            // Reached by any name that is neither "A"-prefixed nor in the list, including the
            // empty string.
            return false;
        }

        /// <summary>
        /// Final fallback in the chain: when no earlier helper matched, the table name itself
        /// becomes the module label, so "ZZZ1" is labelled "ZZZ1". An empty table name stays empty.
        /// </summary>
        private string CheckOther(string table, string result)
        {
            // Keeps a label already chosen by an earlier helper, so this fallback never overwrites
            // a mapped module.
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            // when we don't find the table from a list,
            // if add table name to the module if the module is not yet specified
            return table;
        }

        /// <summary>
        /// Maps a few accounting tables to labels; any other name leaves result as it came in.
        /// </summary>
        private string CheckAccounting(string table, string result)
        {
            // Same pass-through guard as every other helper: a non-empty result from an earlier
            // step is returned untouched.
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            // Cases without a match leave result empty so the next helper in the chain gets its
            // turn.
            switch (table)
            {
                case "OBTF":
                    result = "Accounting - Journal Transactions - Header";
                    break;
                case "BTF1":
                    result = "Accounting - Journal Transactions - Rows";
                    break;
                case "CASE1":
                    result = "Accounting - Internal Recon. Upgrade 2007A";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps cost accounting tables; the labels start with "Accounting" although this helper
        /// runs separately from CheckAccounting, after it in the chain.
        /// </summary>
        private string CheckCosting(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            switch (table)
            {
                case "OACR":
                    result = "Accounting - Accrual Type";
                    break;
                case "ODIM":
                    result = "Accounting - Cost Accounting Dimension";
                    break;
                case "OPRC":
                    result = "Accounting - Cost Center";
                    break;
                case "OCCT":
                    result = "Accounting - Cost Center Type";
                    break;
                case "OOCR":
                    result = "Accounting - Distribution Rule";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps the sales order header and its row tables to marketing-document labels, for example
        /// "RDR5" to "Marketing Documents - WTax Info".
        /// </summary>
        private string CheckMarketingDocuments(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            switch (table)
            {
                case "ORDR":
                    result = "Marketing Documents - Title";
                    break;
                case "RDR1":
                    result = "Marketing Documents - Rows";
                    break;
                case "RDR3":
                    result = "Marketing Documents - Document Freight Charges";
                    break;
                case "RDR5":
                    result = "Marketing Documents - WTax Info";
                    break;
                case "RDR6":
                    result = "Marketing Documents - Installments";
                    break;
                case "RDR7":
                    result = "Marketing Documents - Package Content";
                    break;
                case "RDR14":
                    result = "Marketing Documents - Assembly Rows";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps payment-related tables; runs right after CheckMarketingDocuments, so an earlier
        /// match there takes priority.
        /// </summary>
        private string CheckPayments(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            switch (table)
            {
                case "ORCT":
                    result = "Payments - Title";
                    break;
                case "RCT1":
                    result = "Payments - Checks";
                    break;
                case "RCT2":
                    result = "Payments - Paid Documents";
                    break;
                case "RCT3":
                    result = "Payments - Credit";
                    break;
                case "RCT4":
                    result = "Payments - Accounts";
                    break;
                case "OBOE":
                    result = "Payments - Bill of Exchange";
                    break;
                case "RCT6":
                    result = "Payments - WTax Rows";
                    break;
                case "RCT7":
                    result = "Payments - Tax Info";
                    break;
                case "OBNK":
                    result = "Payments - Bank Statement Processing - Rows";
                    break;
                case "BOE1":
                    result = "Payments - Bill of Exchange for Payment - Rows";
                    break;
                case "OPBU":
                    result = "Payments - Budget ID";
                    break;
                case "ODPS":
                    result = "Payments - Deposit";
                    break;
                case "OPBD":
                    result = "Payments - Document Type";
                    break;
                case "OPYR":
                    result = "Payments - Payment Reason";
                    break;
                case "OPPT":
                    result = "Payments - Payment Type";
                    break;
                case "OPRS":
                    result = "Payments - Tax Payer Status";
                    break;
            }

            return result;
        }

        /// <summary>
        /// First helper in the chain, so its labels take precedence over every other helper for any
        /// name that also appears elsewhere.
        /// </summary>
        private string CheckMasterData(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            // Labels use " - " to nest sub-areas, for example "HEM2" becomes "Master Data -
            // Employees - Education". The HEM cases are not in numeric order, which has no effect
            // on matching.
            switch (table)
            {
                case "OCLG":
                    result = "Master Data - Activity";
                    break;
                case "OAGP":
                    result = "Master Data - Agent Name";
                    break;
                case "OBIN":
                    result = "Master Data - Bin Location";
                    break;
                case "OOAT":
                    result = "Master Data - Blanket Agreement";
                    break;
                case "OAT1":
                    result = "Master Data - Blanket Agreement - Rows";
                    break;
                case "OAT2":
                    result = "Master Data - Blanket Agreement - Details";
                    break;
                case "OCRD":
                    result = "Master Data - Business Partner - Business Partner";
                    break;
                case "CRD1":
                    result = "Master Data - Business Partner - Business Partners - Addresses";
                    break;
                case "OCPR":
                    result = "Master Data - Business Partner - Contact Persons";
                    break;
                case "OCPN":
                    result = "Master Data - Campaign - Campaign";
                    break;
                case "CPN1":
                    result = "Master Data - Campaign - Campaign - BPs";
                    break;
                case "CPN2":
                    result = "Master Data - Campaign - Campaign - Items";
                    break;
                case "CPN3":
                    result = "Master Data - Campaign - Campaign - Partners";
                    break;
                case "OCCD":
                    result = "Master Data - Cargo Customs Declaration Numbers";
                    break;
                case "ECM2":
                    result = "Master Data - Electronic Transactions";
                    break;
                case "OHEM":
                    result = "Master Data - Employees - Employees";
                    break;
                case "HEM1":
                    result = "Master Data - Employees - Absence Information";
                    break;
                case "HEM2":
                    result = "Master Data - Employees - Education";
                    break;
                case "HEM5":
                    result = "Master Data - Employees - Employee Data Ownership Authorization";
                    break;
                case "HEM3":
                    result = "Master Data - Employees - Employee Reviews";
                    break;
                case "HEM6":
                    result = "Master Data - Employees - Employee Roles";
                    break;
                case "HEM4":
                    result = "Master Data - Employees - Previous Employment";
                    break;
                case "HEM7":
                    result = "Master Data - Employees - Savings Payments";
                    break;
                case "OACT":
                    result = "Master Data - G/L Accounts";
                    break;
                case "OITB":
                    result = "Master Data - Item Groups";
                    break;
                case "OITM":
                    result = "Master Data - Items - Items";
                    break;
                case "OITW":
                    result = "Master Data - Items - Items - Warehouse";
                    break;
                case "OPLN":
                    result = "Master Data - Price Lists";
                    break;
                case "OPRJ":
                    result = "Master Data - Project Codes";
                    break;
                case "OPJT":
                    result = "Master Data - Project Plan";
                    break;
                case "ORSB":
                    result = "Master Data - Resource Groups";
                    break;
                case "ORSC":
                    result = "Master Data - Resources - Resources";
                    break;
                case "RSC1":
                    result = "Master Data - Resources - Resources - Warehouses";
                    break;
                case "OSLP":
                    result = "Master Data - Sales Employee";
                    break;
                case "OUSR":
                    result = "Master Data - Users";
                    break;
                case "OWHS":
                    result = "Master Data - Warehouses";
                    break;
                case "OWHT":
                    result = "Master Data - Withholding Tax";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps production tables such as bills of materials, production and work orders and sales
        /// forecasts.
        /// </summary>
        private string CheckProduction(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            switch (table)
            {
                case "OITT":
                    result = "Production - BoM - Title";
                    break;
                case "ITT1":
                    result = "Production - BoM - Rows";
                    break;
                case "OWOR":
                    result = "Production - Production Order - Title";
                    break;
                case "WOR1":
                    result = "Production - Production Order - Rows";
                    break;
                case "OWKO":
                    result = "Production - Work Order - Title";
                    break;
                case "WKO1":
                    result = "Production - Work Order - Rows";
                    break;
                case "OFCT":
                    result = "Production - Sales Forecast - Title";
                    break;
                case "FCT1":
                    result = "Production - Sales Forecast - Rows";
                    break;
                case "ORCM":
                    result = "Production - Order Recommendation Report";
                    break;
                // "UWOR3" gets a label here even though "UWOR" and "UWOR1" are on the ignore list,
                // because the ignore switch matches whole names only.
                case "UWOR3":
                    result = "Production - Production Order - Closing";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Handles a single table name with an if statement instead of a switch; any other name
        /// passes through unchanged.
        /// </summary>
        private string CheckBudget(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            // Plain string equality is exact and case-sensitive, like the switch cases in the
            // other helpers.
            if (table == "OBGS")
            {
                result = "Budget - Budget Scenario";
            }

            return result;
        }

        /// <summary>
        /// Maps the opportunity header and its five detail tables, "OPR1" to "OPR5", to labels.
        /// </summary>
        private string CheckOpportunities(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            switch (table)
            {
                case "OOPR":
                    result = "Opportunities - Title";
                    break;
                case "OPR1":
                    result = "Opportunities - Stages";
                    break;
                case "OPR2":
                    result = "Opportunities - Partners";
                    break;
                case "OPR3":
                    result = "Opportunities - Competitors";
                    break;
                case "OPR4":
                    result = "Opportunities - Interests";
                    break;
                case "OPR5":
                    result = "Opportunities - Reasons";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps service call and service contract tables; any name not listed passes through
        /// unchanged.
        /// </summary>
        private string CheckService(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            switch (table)
            {
                case "OSCL":
                    result = "Service - Service Call - Title";
                    break;
                case "SCL1":
                    result = "Service - Service Call - Solutions";
                    break;
                case "SCL5":
                    result = "Service - Service Call - Activities";
                    break;
                case "SCL2":
                    result = "Service - Service Call - Inventory Expenses";
                    break;
                case "SCL3":
                    result = "Service - Service Call - Travel/Labor Expenses";
                    break;
                case "OCTR":
                    result = "Service - Contract - Title";
                    break;
                case "CTR1":
                    result = "Service - Contract - Rows";
                    break;
                case "OCTT":
                    result = "Service - Service Contract Template";
                    break;
                case "OSLT":
                    result = "Service - Service Call Solutions";
                    break;
                case "OINS":
                    result = "Service - Customer Equipment Card";
                    break;
                case "SCL6":
                    result = "Service - Service Call Scheduling";
                    break;
            }

            return result;
        }

        // ReSharper disable once CyclomaticComplexity
        private string CheckInventory(string table, string result)
        {
            // Same guard as the other helpers. Several labels in this method end with a trailing
            // space, and that space is kept in the returned module string.
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            // "ITM10" is labelled here, while "OITM" has already been claimed by CheckMasterData
            // earlier in the chain.
            switch (table)
            {
                case "OPKL":
                    result = "Inventory - Pick List";
                    break;
                case "PKL1":
                    result = "Inventory - Pick List - Rows ";
                    break;
                case "OSCN":
                    result = "Inventory - Customer/Vendor Cat. No. ";
                    break;
                case "OMRV":
                    result = "Inventory - Inventory Revaluation ";
                    break;
                case "MRV1":
                    result = "Inventory - Inventory Revaluation Information Array";
                    break;
                case "MRV2":
                    result = "Inventory - Inventory Revaluation FIFO Rows";
                    break;
                case "MRV3":
                    result = "Inventory - Inventory Revaluation SNB Rows";
                    break;
                case "OIQI":
                    result = "Inventory - Inventory Opening Balance ";
                    break;
                case "IQI1":
                    result = "Inventory - Inventory Opening Balance - Row";
                    break;
                case "OIQR":
                    result = "Inventory - Inventory Posting / Counting";
                    break;
                case "IQR1":
                    result = "Inventory - Inventory Posting / Counting - Row";
                    break;
                case "IQR2":
                    result = "Inventory - Inventory Counting Transactions - UoM ";
                    break;
                case "OSPP":
                    result = "Inventory - Special Prices for BP/Period and Volume Discounts ";
                    break;
                case "SPP1":
                    result = "Inventory - Special Prices for BP/Per. and Vol. Discounts - Period Discounts";
                    break;
                case "SPP2":
                    result = "Inventory - Special Prices for BP/Per. and Vol. Discounts - Volume Discounts";
                    break;
                case "OSRI":
                    result = "Inventory - Serial/Batch Number Object";
                    break;
                case "OAIM":
                    result = "Inventory - Archive Inventory Message";
                    break;
                case "ITM10":
                    result = "Inventory - OITM Extension";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps fixed asset tables to labels; runs after CheckInventory, so it sees only names no
        /// earlier helper matched.
        /// </summary>
        private string CheckFixedAssets(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            switch (table)
            {
                case "ODTP":
                    result = "Fixed Assets - Depreciation Types";
                    break;
                case "ODPA":
                    result = "Fixed Assets - Depreciation Areas";
                    break;
                case "OACS":
                    result = "Fixed Assets - Asset Classes";
                    break;
                case "OACD":
                    result = "Fixed Assets - Fixed Asset Documents";
                    break;
                case "ACD1":
                    result = "Fixed Assets - Fixed Asset Document - Rows";
                    break;
                case "OFAR":
                    result = "Fixed Assets - Fixed Asset Revaluation";
                    break;
                case "FAR1":
                    result = "Fixed Assets - Fixed Asset Revaluation - Rows";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps only the workflow instance and task detail header tables.
        /// </summary>
        private string CheckWorkflow(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            switch (table)
            {
                case "OWFI":
                    result = "Workflow - Instance - Title";
                    break;
                case "OWLS":
                    result = "Workflow - Task Details - Title";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Last mapping helper before CheckOther; an unmatched name leaves here empty and is then
        /// replaced by the table name itself.
        /// </summary>
        private string CheckProjectManagement(string table, string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            switch (table)
            {
                case "OPMG":
                    result = "Project Management - Title";
                    break;
                case "PMG1":
                    result = "Project Management - Stages";
                    break;
                case "PMG2":
                    result = "Project Management - Open Issues";
                    break;
            }

            return result;
        }
    }
}
