using System;
using System.Globalization;
using SAPbobsCOM;

namespace GaldeMex.Tests
{
    /// <summary>
    /// A small company for the planning tests: warehouses 01 and 02; a table A100 made from four legs
    /// B200 (bought from V001 in tens, 5 days) and a top C300; stock of B200 in both warehouses; sales
    /// order 500 for ten tables due in 20 days; purchase order 700 for four legs due in 3 days;
    /// released production order 900 (from sales order 500) for four tables due in 18 days, with its
    /// components and 6 hours on the saw RES1, which has 4 hours a day for the next 30 days. Sales
    /// order 501 also asks for five painted tables P400, bought from the painter V002 with a template
    /// bill of two raw tables T500 each, and for three raw tables.
    /// The plug-in's metadata is made through the DI API first (PlanningMetadata); the plug-in's own
    /// setup then adds its keys, procedures and default parameters as the partner loader runs it.
    /// </summary>
    internal static class PlanningCompany
    {
        /// <summary>A date the given number of days from today, as the company database holds it.</summary>
        public static string Day(int days)
        {
            return DateTime.Today.AddDays(days).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>Makes the company and runs the plug-in's setup as 012's partner loader does.</summary>
        public static void Create(GaldeMex plugin, SAPbobsCOM.Company company)
        {
            Documents();
            PlanningMetadata.Create(company);
            var changed = false;
            plugin.SetupTables(ref changed);
            plugin.SetupFields(ref changed);
            plugin.SetupKeys(ref changed);
            plugin.SetupUDO(ref changed);
            plugin.SetupData();
            plugin.SetupMenuItems();
        }

        private static void Documents()
        {
            Sql("CREATE TABLE OWHS (WhsCode TEXT, WhsName TEXT, DropShip TEXT)",
                "INSERT INTO OWHS VALUES ('01', 'Main', 'N'), ('02', 'Second', 'N')",
                "CREATE TABLE OITB (ItmsGrpCod INTEGER, ItmsGrpNam TEXT)",
                "INSERT INTO OITB VALUES (100, 'Items')",
                "CREATE TABLE OITM (ItemCode TEXT, ItemName TEXT, ItmsGrpCod INTEGER, PrcrmntMtd TEXT, InvntItem TEXT, InvntryUom TEXT, SellItem TEXT, PrchseItem TEXT, " +
                "ByWh TEXT, MinLevel REAL, CardCode TEXT, LeadTime INTEGER, MinOrdrQty REAL, OrdrMulti REAL, NumInBuy REAL, PlaningSys TEXT, OrdrIntrvl TEXT, Phantom TEXT)",
                "INSERT INTO OITM VALUES ('A100', 'Table', 100, 'M', 'Y', 'Each', 'Y', 'N', 'N', 0, NULL, 2, 0, 0, 1, 'M', NULL, 'N'), " +
                "('B200', 'Table leg', 100, 'B', 'Y', 'Each', 'N', 'Y', 'N', 0, 'V001', 5, 0, 10, 1, 'M', NULL, 'N'), " +
                "('C300', 'Table top', 100, 'B', 'Y', 'Each', 'N', 'Y', 'N', 0, 'V001', 3, 0, 0, 1, 'M', NULL, 'N'), " +
                "('P400', 'Painted table', 100, 'B', 'Y', 'Each', 'Y', 'Y', 'N', 0, 'V002', 4, 0, 0, 1, 'M', NULL, 'N'), " +
                "('T500', 'Raw table', 100, 'B', 'Y', 'Each', 'Y', 'Y', 'N', 0, 'V002', 2, 0, 0, 1, 'M', NULL, 'N')",
                "CREATE TABLE OITW (ItemCode TEXT, WhsCode TEXT, OnHand REAL, IsCommited REAL, OnOrder REAL, MinStock REAL, MaxStock REAL)",
                "INSERT INTO OITW VALUES ('A100', '01', 1, 10, 4, 0, 0), ('B200', '01', 5, 16, 4, 0, 0), ('B200', '02', 3, 0, 0, 0, 0), ('C300', '01', 20, 4, 0, 0, 0), " +
                "('P400', '01', 0, 5, 0, 0, 0), ('T500', '01', 0, 3, 0, 0, 0)",
                "CREATE TABLE OITT (Code TEXT, TreeType TEXT, Qauntity REAL, ToWH TEXT)",
                "INSERT INTO OITT VALUES ('A100', 'P', 1, '01'), ('P400', 'T', 1, '01')",
                "CREATE TABLE ITT1 (Father TEXT, ChildNum INTEGER, VisOrder INTEGER, Code TEXT, Quantity REAL, Warehouse TEXT, Type INTEGER)",
                "INSERT INTO ITT1 VALUES ('A100', 0, 0, 'B200', 4, '01', 4), ('A100', 1, 1, 'C300', 1, '01', 4), ('P400', 0, 0, 'T500', 2, '01', 4)",
                "CREATE TABLE OCRD (CardCode TEXT, CardName TEXT, CardType TEXT)",
                "INSERT INTO OCRD VALUES ('V001', 'Vendor One', 'S'), ('V002', 'Painter', 'S'), ('C001', 'Customer One', 'C')",
                "CREATE TABLE ORDR (DocEntry INTEGER, DocNum INTEGER, CardCode TEXT, CardName TEXT, DocStatus TEXT, DocDate TEXTDATE, DocDueDate TEXTDATE, BPLId INTEGER, SlpCode INTEGER)",
                "INSERT INTO ORDR VALUES (1, 500, 'C001', 'Customer One', 'O', '" + Day(0) + "', '" + Day(20) + "', NULL, NULL), " +
                "(2, 501, 'C001', 'Customer One', 'O', '" + Day(0) + "', '" + Day(25) + "', NULL, NULL)",
                "CREATE TABLE RDR1 (DocEntry INTEGER, LineNum INTEGER, VisOrder INTEGER, ItemCode TEXT, Dscription TEXT, Quantity REAL, OpenQty REAL, WhsCode TEXT, ShipDate TEXTDATE, LineStatus TEXT)",
                "INSERT INTO RDR1 VALUES (1, 0, 0, 'A100', 'Table', 10, 10, '01', '" + Day(20) + "', 'O'), " +
                "(2, 0, 0, 'P400', 'Painted table', 5, 5, '01', '" + Day(25) + "', 'O'), (2, 1, 1, 'T500', 'Raw table', 3, 3, '01', '" + Day(25) + "', 'O')",
                "CREATE TABLE OPOR (DocEntry INTEGER, DocNum INTEGER, CardCode TEXT, CardName TEXT, DocStatus TEXT, DocDate TEXTDATE, DocDueDate TEXTDATE)",
                "INSERT INTO OPOR VALUES (1, 700, 'V001', 'Vendor One', 'O', '" + Day(0) + "', '" + Day(3) + "')",
                "CREATE TABLE POR1 (DocEntry INTEGER, LineNum INTEGER, VisOrder INTEGER, ItemCode TEXT, Quantity REAL, OpenQty REAL, WhsCode TEXT, ShipDate TEXTDATE, LineStatus TEXT)",
                "INSERT INTO POR1 VALUES (1, 0, 0, 'B200', 4, 4, '01', '" + Day(3) + "', 'O')",
                "CREATE TABLE OWOR (DocEntry INTEGER, DocNum INTEGER, ItemCode TEXT, Status TEXT, Type TEXT, PlannedQty REAL, CmpltQty REAL, RjctQty REAL, PostDate TEXTDATE, " +
                "StartDate TEXTDATE, DueDate TEXTDATE, Warehouse TEXT, OriginNum INTEGER, CardCode TEXT)",
                "INSERT INTO OWOR VALUES (1, 900, 'A100', 'R', 'S', 4, 0, 0, '" + Day(0) + "', '" + Day(15) + "', '" + Day(18) + "', '01', 500, 'C001')",
                "CREATE TABLE WOR1 (DocEntry INTEGER, LineNum INTEGER, VisOrder INTEGER, ItemCode TEXT, ItemType INTEGER, PlannedQty REAL, IssuedQty REAL, wareHouse TEXT)",
                "INSERT INTO WOR1 VALUES (1, 0, 0, 'B200', 4, 16, 0, '01'), (1, 1, 1, 'C300', 4, 4, 0, '01'), (1, 2, 2, 'RES1', 290, 6, 0, '01')",
                "CREATE TABLE ORSC (VisResCode TEXT, ResName TEXT, ResGrpCod INTEGER, UnitOfMsr TEXT)",
                "INSERT INTO ORSC VALUES ('RES1', 'Saw', 1, 'h')",
                "CREATE TABLE ORSB (ResGrpCod INTEGER, ResGrpNam TEXT)",
                "INSERT INTO ORSB VALUES (1, 'Machines')",
                "CREATE TABLE RSC4 (ResCode TEXT, WhsCode TEXT, Date TEXTDATE, CapType TEXT, Capacity REAL)");
            for (var day = 0; day <= 30; day++)
            {
                Sql("INSERT INTO RSC4 VALUES ('RES1', '01', '" + Day(day) + "', 'I', 4)");
            }
        }

        private static void Sql(params string[] statements)
        {
            foreach (var statement in statements) StandInDatabase.Query(statement);
        }
    }
}
