/*
 * Creates the plug-in's user tables and user fields through the DI API from a compact text spec,
 * one string per table. Create walks Fields in order. For a table name starting with '@' it first
 * adds a user table, then parses each comma-separated field spec and adds it as a user field, so a
 * table exists before its fields. Check turns a nonzero result from Add into an
 * InvalidOperationException carrying the company's last error message. The first failure therefore
 * stops the run and leaves later tables and fields unmade.
 */
using System;
using System.Globalization;
using SAPbobsCOM;

namespace GaldeMex.Tests
{
    /// <summary>
    /// The user tables and fields of the plug-in, made through the DI API before its setup runs, so that
    /// the setup finds every field in place (CalsaZo.AddFieldToTable waits a second after each field it
    /// adds). Also used by Config.Tests, where 012's partner loader runs the setup.
    /// </summary>
    internal static class PlanningMetadata
    {
        /// <summary>The user tables and fields GaldeMex.SetupTables and SetupFields add: type, size, =default.</summary>
        private static readonly string[] Fields =
        {
            "@LBSIPEGD: ItemCode A20, DemType A10, DemWhsCode A10, PegMsg A100, PegCode A10, PegDate D10, DemObjId N3, DemPri N1, DemQtyPeg FQ20, DemDocNum N10, DemLineNum N10, DemDocEntry N10, DemQtyReq FQ20, DemDate D20, FCQ FQ20, DemLvl N10, DemParItem A20, DemOrdDate D20, DemActQty FQ20, DemParDocNum N10, DemParDocEntry N10, DemParType A10",
            "@LBSIPEGO: SupType A10, SupWhs A10, CardCode A15, ItemCode A20, QtyReq FQ20, DueDate D20, OrderDate D20, DocNum N10, LineNum N10, OrderUser A10, OrderByDate D20, OrdrMulti FQ20, UseMinOrdQty A1=N, MinOrdrQty FQ20, AvgUsage FQ20, UsePrefSup A1=N, SourceWhs A8, UseOrdrMulti A1=N, Project A20",
            "@LBSIPEGP: FcstCode A16, POPri N10, SOPri N10, QUPri N10, ProdOPri N10, ProdCPri N10, FcstPri N10, ReqPri N10, XfrOPri N10, ApRsInvPri N10, ArRsInvPri N10, PODaysSupply N10, ProdDaysSupply N10, ToDaysSupply N10, POExpediteDays N10, PODelayDays N10, ProdExpediteDays N10, ProdDelayDays N10, FcstConBefore N10, FcstConAfter N10, SSPri N10, AllocInvThruDays N10, DockToStockDays N10, PlanByWhs A1=N, CmbPoQtyForDisc A1=N, RndUpPlanSup A1=N, PoUseCalendar A1=N, ProdUseCalendar A1=N, ProjAvail A1=N, MsgDifWhs A1=N, MsgEOQ A1=N, MsgOMIN A1=N, MsgMultSup A1=N, PrdOrdSupType A1=A, PrdOrdCParDue A1=D, NumMthsAvg N10, OrdRecUsePlan A1=N, OrdRecNumDays N10, OrdRecUseDWhs A1=N, OitwFltFld A30, OitmFltFld A30, FcstAsOf D20, FcstConBy A1=E, UseSsMin A1=S, LastGenStDate D20, LastGenStTime DT20, LastGenEndDate D20, LastGenEndTime DT20, LastGenUser N10, MaxPoLines N10, MaxTorLines N10, NumFcstMthSplt N10, GenPreScript A254, GenPostScript A254, ProdCompAvail A1=Y, RunSch A1=N, SchDefCap A1=I, SchDefMtd A1=B, SchDefAf A1=N, OrdRecFrzCol N10, OrdRecFldN1 A30, OrdRecFldD1 A50, OrdRecFldU1 A1=N, OrdRecFldN2 A30, OrdRecFldD2 A50, OrdRecFldU2 A1=N, OrdRecFldN3 A30, OrdRecFldD3 A50, OrdRecFldU3 A1=N, OrdRecFldN4 A30, OrdRecFldD4 A50, OrdRecFldU4 A1=N, OrdRecFldN5 A30, OrdRecFldD5 A50, OrdRecFldU5 A1=N, OrdRecFldN6 A30, OrdRecFldD6 A50, OrdRecFldU6 A1=N, OrdRecFldN7 A30, OrdRecFldD7 A50, OrdRecFldU7 A1=N, OrdRecFldN8 A30, OrdRecFldD8 A50, OrdRecFldU8 A1=N, OrdRecFldN9 A30, OrdRecFldD9 A50, OrdRecFldU9 A1=N, OrdRecFldN10 A30, OrdRecFldD10 A50, OrdRecFldU10 A1=N",
            "@LBSIPEGR: ItemCode A20, DemType A10, DemWhsCode A10, DemDue D20, SupType A10, SupWhsCode A10, SupDue D20, PegMsg A100, PegCode A10, PegDate D20, DemObjId N3, SupObjId N3, SupPri N1, DemPri N1, DemQtyReq FQ20, SupQtyPeg FQ20, DemDocNum N10, DemLineNum N10, DemDocEntry N10, SupDocNum N10, SupLineNum N10, SupDocEntry N10, DemOrdDate D20, DemActQty FQ20, DemParItem A20, DemParType A10, DemParDocNum N10, DemParDocEntry N10, SupParItem A20, SupParType A10, SupParDocNum N10, SupParDocEntry N10",
            "@LBSIPEGS: ItemCode A20, SupType A10, SupWhsCode A10, SupDue D20, PegMsg A100, PegCode A10, PegDate D20, SupObjId N3, SupPri N1, SupQtyPeg FQ20, SupDocNum N10, SupLineNum N10, SupDocEntry N10, SupQtyDue FQ20, SupParItem A20, SupLvl N10, SupParType A10, SupParDocNum N10, SupParDocEntry N10",
            "@LBSIPEGW: WhsCode A10, WhsPri N10",
            "@LBSIMATLPA: ItemCode A20, WhsCode A10, LineNum N10, DueDate D20, PType A10, DocNum N10, DocEntry N10, DocLn N10, Quantity FQ20, ProjOnHand FQ20, Message A100, DemParItem A20, DemParType A10, DemParDocNum N10, DemParDocEntry N10",
            "@LBSIRCS: Resource A20, WhsCode A8, Date D20, ICap FQ20, SCap FQ20, DayCode A3, ACap FQ20",
            "@LBSIPCM:",
            "@LBSIOPCD: Family A20, Qty FQ20, Resource A20, A1Resource A20, A2Resource A20, A3Resource A20, O1Resource A20, O2Resource A20, O3Resource A20",
            "OITW: LBSISSQ FQ20, CALRALORSource A1, CALRALORXfrFrom A8, CALRALORDaySupply N10, CALRALORLeadTime N10, CALRALORDefVend A15, CALRALORMinOrdrQty FQ20, CALRALOROrdrMulti FQ20, LBSIMPlanFcst A1=M",
            "OITM: LBSIEOQ FQ20, LBSIPOrdType A10=PRDORD, CALRALORYield F%20, CALRALORPlanner A30, LBSIMPlanFcst A1=M, LBSIFBOM A1=I",
            "OITB: LBSIMPlanFcst A1=M, LBSIFBOM A20",
            "ITT1: LBSIOSPoFactor FQ20, CALRALOROper N4, CALRALOROpCd A30, CALRALOROffset A1=N",
            "OFCT: CALRALORWhsCode A8, CALRALORPlanGen A1=N",
            "OUSR: CALRALORLstItem A20",
            "OITT: LBSIWI M100",
            "OWOR: LBSIRCS A30, LBSIWI M100, LBSISStart D10, CALRALORSched A10=Ready, LBSIODUE D10, LBSISCHMETH A10=B, LBSICAPTYPE A10=I, CALRALORFrz A1=N, CALRALORSchPri N10=5, CALRALORPdAfSch A1=N",
            "WOR1: CALRALOROper N4, LBSISStart D10, LBSISEnd D20, LBSIAStart D10, LBSIQComp FQ20, LBSIQRej FQ20, CALRALORRejRes A25, CALRALOROpCd A30, CALRALORSeq N6=5, CALRALORFrz A1=N, CALRALORSched A10=Open, LBSINOTE M100, CALRALOROffset A1=N, LBSIFTRX D10",
        };

        /// <summary>
        /// Each Fields line reads "TABLE: Name SPEC, ...". SPEC is a type letter (A alpha, N
        /// numeric, F float, D date, anything else memo), an optional subtype letter (Q quantity, %
        /// percentage, T time), the edit size and an optional "=default". So "PlanByWhs A1=N"
        /// becomes an alpha field of size 1 defaulting to N, and "LastGenStTime DT20" becomes a
        /// date field with time subtype and size 20.
        /// </summary>
        public static void Create(SAPbobsCOM.Company company)
        {
            foreach (var line in Fields)
            {
                // The table is the text before the first ':'. A line without ':' gives IndexOf -1,
                // and Substring then throws.
                var table = line.Substring(0, line.IndexOf(':'));
                // Only '@' names are tables to create. Names such as OITM or WOR1 are existing
                // tables that only receive fields.
                if (table.StartsWith("@"))
                {
                    var udt = (UserTablesMD)company.GetBusinessObject(BoObjectTypes.oUserTables);
                    // The '@' is dropped, and the same bare name serves as the description.
                    udt.TableName = table.Substring(1);
                    udt.TableDescription = table.Substring(1);
                    // Only LBSIPCM and LBSIOPCD are made as master-data tables; every other user
                    // table has no object type.
                    udt.TableType = table == "@LBSIPCM" || table == "@LBSIOPCD" ? BoUTBTableType.bott_MasterData : BoUTBTableType.bott_NoObject;
                    Check(udt.Add(), company);
                }
                // Empty entries are dropped, so "@LBSIPCM:" adds its table and no fields.
                foreach (var field in line.Substring(line.IndexOf(':') + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Name and spec must be separated by exactly one space; extra spaces would
                    // produce empty parts and shift the spec out of parts[1].
                    var parts = field.Trim().Split(' ');
                    // spec[0] holds type, subtype and size; spec[1] exists only when the entry
                    // carries "=default".
                    var spec = parts[1].Split('=');
                    var udf = (UserFieldsMD)company.GetBusinessObject(BoObjectTypes.oUserFields);
                    udf.TableName = table.TrimStart('@');
                    udf.Name = parts[0];
                    udf.Description = parts[0];
                    // Only the first letter picks the type, so M100 falls through to memo, as
                    // would any unknown letter.
                    udf.Type = spec[0][0] == 'A' ? BoFieldTypes.db_Alpha : spec[0][0] == 'N' ? BoFieldTypes.db_Numeric : spec[0][0] == 'F' ? BoFieldTypes.db_Float
                        : spec[0][0] == 'D' ? BoFieldTypes.db_Date : BoFieldTypes.db_Memo;
                    // A second character that is a digit, as in "A1" or "N10", leaves the subtype
                    // at none; "FQ20" gives quantity, "F%20" percentage and "DT20" time.
                    udf.SubType = spec[0].Length > 1 && spec[0][1] == 'Q' ? BoFldSubTypes.st_Quantity : spec[0].Length > 1 && spec[0][1] == '%' ? BoFldSubTypes.st_Percentage
                        : spec[0].Length > 1 && spec[0][1] == 'T' ? BoFldSubTypes.st_Time : BoFldSubTypes.st_None;
                    // Stripping the leading type and subtype letters leaves only the digits, e.g.
                    // "F%20" becomes "20". A spec with no digits would make int.Parse throw.
                    udf.EditSize = int.Parse(spec[0].TrimStart('A', 'N', 'F', 'D', 'M', 'Q', '%', 'T'), CultureInfo.InvariantCulture);
                    // The default is passed as text, e.g. "CALRALORSchPri N10=5" sets "5". Fields
                    // without '=' keep whatever default the DI object has.
                    if (spec.Length > 1) udf.DefaultValue = spec[1];
                    // Each field is added as soon as it is set up, so a failure aborts the
                    // remaining fields and tables.
                    Check(udf.Add(), company);
                }
            }
        }

        /// <summary>
        /// A DI Add returns 0 on success. Otherwise the last error is read; only its message goes
        /// into the exception, and the code is discarded.
        /// </summary>
        private static void Check(int result, SAPbobsCOM.Company company)
        {
            if (result == 0) return;
            int code;
            string message;
            company.GetLastError(out code, out message);
            throw new InvalidOperationException(message);
        }
    }
}
