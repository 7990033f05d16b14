-- Material planning, step 1: the demands (@LBSIPEGD) and supplies (@LBSIPEGS) of the planned items,
-- read from the open documents and the stock, each document type only when its priority in the
-- planning parameters is above 0 (the priority orders the pegging).
-- Demands: sales orders (SO), quotations (QU), production order components (PRDBOM), forecasts
-- (FCST, less the sales orders that consume them), A/R reserve invoices (ARRINV), transfer requests
-- out of a warehouse (TOR) and safety stock (SS).
-- Supplies: stock in the planning warehouses (INV), purchase orders (PO, plus the dock-to-stock days),
-- purchase requests (POREQ), production orders (PRDORD, as the Prod Ord Supply Type parameter
-- selects: P planned, R released, A all), production by-products (PRDBOM), A/P reserve invoices
-- (APRINV) and transfer requests into a warehouse (TOR).
-- It also fills #MpItem (made by CALRALOR_MatlPlanGeneration2) with the planned items and their
-- low-level codes: 0 for an item no bill of materials uses, else one more than its deepest parent.
CREATE PROCEDURE CALRALOR_MatlPlanCreateSupDem
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;
    DECLARE @SOPri int;
    DECLARE @QUPri int;
    DECLARE @POPri int;
    DECLARE @ProdOPri int;
    DECLARE @ProdCPri int;
    DECLARE @FcstPri int;
    DECLARE @ReqPri int;
    DECLARE @SSPri int;
    DECLARE @XfrOPri int;
    DECLARE @ApRsInvPri int;
    DECLARE @ArRsInvPri int;
    DECLARE @DockDays int;
    DECLARE @PrdStatus nvarchar(1);
    DECLARE @CompDue nvarchar(1);
    DECLARE @UseSsMin nvarchar(1);
    DECLARE @FcstCode nvarchar(16);
    DECLARE @FcstAsOf datetime;
    DECLARE @FcstBefore int;
    DECLARE @FcstAfter int;
    DECLARE @FcstBy nvarchar(1);
    DECLARE @Changed int;
    DECLARE @Pass int;

    SET @Today = CAST(GETDATE() AS date);
    SET @SOPri = ISNULL((SELECT TOP 1 U_SOPri FROM [@LBSIPEGP]), 1);
    SET @QUPri = ISNULL((SELECT TOP 1 U_QUPri FROM [@LBSIPEGP]), 0);
    SET @POPri = ISNULL((SELECT TOP 1 U_POPri FROM [@LBSIPEGP]), 1);
    SET @ProdOPri = ISNULL((SELECT TOP 1 U_ProdOPri FROM [@LBSIPEGP]), 1);
    SET @ProdCPri = ISNULL((SELECT TOP 1 U_ProdCPri FROM [@LBSIPEGP]), 1);
    SET @FcstPri = ISNULL((SELECT TOP 1 U_FcstPri FROM [@LBSIPEGP]), 0);
    SET @ReqPri = ISNULL((SELECT TOP 1 U_ReqPri FROM [@LBSIPEGP]), 0);
    SET @SSPri = ISNULL((SELECT TOP 1 U_SSPri FROM [@LBSIPEGP]), 0);
    SET @XfrOPri = ISNULL((SELECT TOP 1 U_XfrOPri FROM [@LBSIPEGP]), 0);
    SET @ApRsInvPri = ISNULL((SELECT TOP 1 U_ApRsInvPri FROM [@LBSIPEGP]), 0);
    SET @ArRsInvPri = ISNULL((SELECT TOP 1 U_ArRsInvPri FROM [@LBSIPEGP]), 0);
    SET @DockDays = ISNULL((SELECT TOP 1 U_DockToStockDays FROM [@LBSIPEGP]), 0);
    SET @PrdStatus = ISNULL((SELECT TOP 1 U_PrdOrdSupType FROM [@LBSIPEGP]), 'A');
    SET @CompDue = ISNULL((SELECT TOP 1 U_PrdOrdCParDue FROM [@LBSIPEGP]), 'D');
    SET @UseSsMin = ISNULL((SELECT TOP 1 U_UseSsMin FROM [@LBSIPEGP]), 'S');
    SET @FcstCode = ISNULL((SELECT TOP 1 U_FcstCode FROM [@LBSIPEGP]), '');
    SET @FcstAsOf = ISNULL((SELECT TOP 1 U_FcstAsOf FROM [@LBSIPEGP]), @Today);
    SET @FcstBefore = ISNULL((SELECT TOP 1 U_FcstConBefore FROM [@LBSIPEGP]), 0);
    SET @FcstAfter = ISNULL((SELECT TOP 1 U_FcstConAfter FROM [@LBSIPEGP]), 0);
    SET @FcstBy = ISNULL((SELECT TOP 1 U_FcstConBy FROM [@LBSIPEGP]), 'E');

    DELETE FROM [@LBSIPEGD];
    DELETE FROM [@LBSIPEGS];
    DELETE FROM #MpItem;

    -- The planned items: inventory items and items with a production bill of materials.
    INSERT INTO #MpItem (ItemCode, Lvl)
    SELECT OITM.ItemCode, 0 FROM OITM
    WHERE ISNULL(OITM.InvntItem, 'Y') = 'Y' OR EXISTS (SELECT 1 FROM OITT WHERE OITT.Code = OITM.ItemCode);

    -- Low-level codes: a component sits one level below its deepest parent.
    SET @Changed = 1;
    SET @Pass = 0;
    WHILE @Changed > 0 AND @Pass < 25
    BEGIN
        SET @Changed = (SELECT COUNT(*) FROM #MpItem C
                        WHERE EXISTS (SELECT 1 FROM ITT1 B JOIN #MpItem P ON P.ItemCode = B.Father
                                      WHERE B.Code = C.ItemCode AND ISNULL(B.Type, 4) = 4 AND P.Lvl + 1 > C.Lvl));
        UPDATE #MpItem SET Lvl = (SELECT MAX(P.Lvl) + 1 FROM ITT1 B JOIN #MpItem P ON P.ItemCode = B.Father
                                  WHERE B.Code = #MpItem.ItemCode AND ISNULL(B.Type, 4) = 4)
        WHERE EXISTS (SELECT 1 FROM ITT1 B JOIN #MpItem P ON P.ItemCode = B.Father
                      WHERE B.Code = #MpItem.ItemCode AND ISNULL(B.Type, 4) = 4 AND P.Lvl + 1 > #MpItem.Lvl);
        SET @Pass = @Pass + 1;
    END

    CREATE TABLE #MpDem (ItemCode nvarchar(50), DemType nvarchar(10), WhsCode nvarchar(8), ObjId int, Pri int, DocNum int, LineNum int, DocEntry int,
        ActQty numeric(19,6), Qty numeric(19,6), Fcq numeric(19,6), DemDate datetime, OrdDate datetime,
        ParItem nvarchar(50), ParType nvarchar(10), ParDocNum int, ParDocEntry int);
    CREATE TABLE #MpSup (ItemCode nvarchar(50), SupType nvarchar(10), WhsCode nvarchar(8), ObjId int, Pri int, DocNum int, LineNum int, DocEntry int,
        Qty numeric(19,6), SupDue datetime, ParItem nvarchar(50), ParType nvarchar(10), ParDocNum int, ParDocEntry int);

    IF @SOPri > 0
        INSERT INTO #MpDem (ItemCode, DemType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, ActQty, Qty, Fcq, DemDate, OrdDate)
        SELECT L.ItemCode, 'SO', L.WhsCode, 17, @SOPri, H.DocNum, L.LineNum, H.DocEntry, L.OpenQty, L.OpenQty, 0, ISNULL(L.ShipDate, H.DocDueDate), H.DocDate
        FROM ORDR H JOIN RDR1 L ON L.DocEntry = H.DocEntry
        WHERE H.DocStatus = 'O' AND L.LineStatus = 'O' AND L.OpenQty > 0;

    IF @QUPri > 0
        INSERT INTO #MpDem (ItemCode, DemType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, ActQty, Qty, Fcq, DemDate, OrdDate)
        SELECT L.ItemCode, 'QU', L.WhsCode, 23, @QUPri, H.DocNum, L.LineNum, H.DocEntry, L.OpenQty, L.OpenQty, 0, ISNULL(L.ShipDate, H.DocDueDate), H.DocDate
        FROM OQUT H JOIN QUT1 L ON L.DocEntry = H.DocEntry
        WHERE H.DocStatus = 'O' AND L.LineStatus = 'O' AND L.OpenQty > 0;

    IF @ArRsInvPri > 0
        INSERT INTO #MpDem (ItemCode, DemType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, ActQty, Qty, Fcq, DemDate, OrdDate)
        SELECT L.ItemCode, 'ARRINV', L.WhsCode, 13, @ArRsInvPri, H.DocNum, L.LineNum, H.DocEntry, L.OpenQty, L.OpenQty, 0, ISNULL(L.ShipDate, H.DocDueDate), H.DocDate
        FROM OINV H JOIN INV1 L ON L.DocEntry = H.DocEntry
        WHERE H.isIns = 'Y' AND H.DocStatus = 'O' AND L.LineStatus = 'O' AND L.OpenQty > 0;

    -- Production orders: components (ItemType 4) are demands due as the Component Due Date
    -- parameter says (S parent start, D parent due, O operation start); negative lines are supplies.
    IF @ProdCPri > 0
        INSERT INTO #MpDem (ItemCode, DemType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, ActQty, Qty, Fcq, DemDate, OrdDate, ParItem, ParType, ParDocNum, ParDocEntry)
        SELECT C.ItemCode, 'PRDBOM', C.wareHouse, 202, @ProdCPri, H.DocNum, C.LineNum, H.DocEntry, C.PlannedQty, C.PlannedQty - ISNULL(C.IssuedQty, 0), 0,
            CASE @CompDue WHEN 'S' THEN ISNULL(H.StartDate, H.DueDate) WHEN 'O' THEN ISNULL(C.U_LBSISStart, ISNULL(H.StartDate, H.DueDate)) ELSE H.DueDate END,
            H.PostDate, H.ItemCode, 'PRDORD', H.DocNum, H.DocEntry
        FROM OWOR H JOIN WOR1 C ON C.DocEntry = H.DocEntry
        WHERE H.Status IN ('P', 'R') AND (@PrdStatus = 'A' OR H.Status = @PrdStatus) AND ISNULL(C.ItemType, 4) = 4
          AND C.PlannedQty - ISNULL(C.IssuedQty, 0) > 0;

    IF @ProdOPri > 0
        INSERT INTO #MpSup (ItemCode, SupType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, Qty, SupDue, ParItem, ParType, ParDocNum, ParDocEntry)
        SELECT C.ItemCode, 'PRDBOM', C.wareHouse, 202, @ProdOPri, H.DocNum, C.LineNum, H.DocEntry, ISNULL(C.IssuedQty, 0) - C.PlannedQty, H.DueDate,
            H.ItemCode, 'PRDORD', H.DocNum, H.DocEntry
        FROM OWOR H JOIN WOR1 C ON C.DocEntry = H.DocEntry
        WHERE H.Status IN ('P', 'R') AND (@PrdStatus = 'A' OR H.Status = @PrdStatus) AND ISNULL(C.ItemType, 4) = 4
          AND C.PlannedQty - ISNULL(C.IssuedQty, 0) < 0;

    IF @ProdOPri > 0
        INSERT INTO #MpSup (ItemCode, SupType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, Qty, SupDue)
        SELECT H.ItemCode, 'PRDORD', H.Warehouse, 202, @ProdOPri, H.DocNum, 0, H.DocEntry, H.PlannedQty - ISNULL(H.CmpltQty, 0) - ISNULL(H.RjctQty, 0), H.DueDate
        FROM OWOR H
        WHERE H.Status IN ('P', 'R') AND (@PrdStatus = 'A' OR H.Status = @PrdStatus)
          AND H.PlannedQty - ISNULL(H.CmpltQty, 0) - ISNULL(H.RjctQty, 0) > 0;

    -- Forecasts from today on (or the As Of date), of the forecast in the parameters or, for
    -- ALL_PLAN, of every forecast marked for planning; sales orders of the item due within the
    -- consume window (by document date E or due date D) reduce them.
    IF @FcstPri > 0 AND @FcstCode <> ''
        INSERT INTO #MpDem (ItemCode, DemType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, ActQty, Qty, Fcq, DemDate, OrdDate)
        SELECT L.ItemCode, 'FCST', ISNULL(NULLIF(L.WhsCode, ''), F.U_CALRALORWhsCode), 198, @FcstPri, F.AbsID, 0, F.AbsID, L.Quantity, L.Quantity, 0, L.Date, L.Date
        FROM OFCT F JOIN FCT1 L ON L.AbsID = F.AbsID
        WHERE (F.Code = @FcstCode OR (@FcstCode = 'ALL_PLAN' AND F.U_CALRALORPlanGen = 'Y')) AND L.Date >= @FcstAsOf AND L.Quantity > 0;

    UPDATE #MpDem SET Fcq = ISNULL((SELECT SUM(L.OpenQty) FROM ORDR H JOIN RDR1 L ON L.DocEntry = H.DocEntry
                                    WHERE L.ItemCode = #MpDem.ItemCode AND H.DocStatus = 'O' AND L.LineStatus = 'O'
                                      AND (CASE WHEN @FcstBy = 'D' THEN ISNULL(L.ShipDate, H.DocDueDate) ELSE H.DocDate END)
                                          BETWEEN DATEADD(day, -@FcstBefore, #MpDem.DemDate) AND DATEADD(day, @FcstAfter, #MpDem.DemDate)), 0)
    WHERE DemType = 'FCST';
    UPDATE #MpDem SET Fcq = ActQty WHERE DemType = 'FCST' AND Fcq > ActQty;
    UPDATE #MpDem SET Qty = ActQty - Fcq WHERE DemType = 'FCST';

    -- Transfer requests: a demand in the warehouse they leave, a supply in the one they reach.
    IF @XfrOPri > 0
        INSERT INTO #MpDem (ItemCode, DemType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, ActQty, Qty, Fcq, DemDate, OrdDate)
        SELECT L.ItemCode, 'TOR', L.FromWhsCod, 1250000001, @XfrOPri, H.DocNum, L.LineNum, H.DocEntry, L.OpenQty, L.OpenQty, 0, ISNULL(L.ShipDate, H.DocDueDate), H.DocDate
        FROM OWTQ H JOIN WTQ1 L ON L.DocEntry = H.DocEntry
        WHERE H.DocStatus = 'O' AND L.LineStatus = 'O' AND L.OpenQty > 0;

    IF @XfrOPri > 0
        INSERT INTO #MpSup (ItemCode, SupType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, Qty, SupDue)
        SELECT L.ItemCode, 'TOR', L.WhsCode, 1250000001, @XfrOPri, H.DocNum, L.LineNum, H.DocEntry, L.OpenQty, ISNULL(L.ShipDate, H.DocDueDate)
        FROM OWTQ H JOIN WTQ1 L ON L.DocEntry = H.DocEntry
        WHERE H.DocStatus = 'O' AND L.LineStatus = 'O' AND L.OpenQty > 0;

    -- Safety stock (or the inventory minimum) of the planning warehouses, due today.
    IF @SSPri > 0
        INSERT INTO #MpDem (ItemCode, DemType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, ActQty, Qty, Fcq, DemDate, OrdDate)
        SELECT W.ItemCode, 'SS', W.WhsCode, 0, @SSPri, 0, 0, 0,
            CASE WHEN @UseSsMin = 'M' THEN ISNULL(W.MinStock, 0) ELSE ISNULL(W.U_LBSISSQ, 0) END,
            CASE WHEN @UseSsMin = 'M' THEN ISNULL(W.MinStock, 0) ELSE ISNULL(W.U_LBSISSQ, 0) END, 0, @Today, @Today
        FROM OITW W JOIN [@LBSIPEGW] PW ON PW.U_WhsCode = W.WhsCode
        WHERE (CASE WHEN @UseSsMin = 'M' THEN ISNULL(W.MinStock, 0) ELSE ISNULL(W.U_LBSISSQ, 0) END) > 0;

    INSERT INTO #MpSup (ItemCode, SupType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, Qty, SupDue)
    SELECT W.ItemCode, 'INV', W.WhsCode, 0, 0, NULL, NULL, NULL, W.OnHand, @Today
    FROM OITW W JOIN [@LBSIPEGW] PW ON PW.U_WhsCode = W.WhsCode
    WHERE W.OnHand > 0;

    IF @POPri > 0
        INSERT INTO #MpSup (ItemCode, SupType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, Qty, SupDue)
        SELECT L.ItemCode, 'PO', L.WhsCode, 22, @POPri, H.DocNum, L.LineNum, H.DocEntry, L.OpenQty, DATEADD(day, @DockDays, ISNULL(L.ShipDate, H.DocDueDate))
        FROM OPOR H JOIN POR1 L ON L.DocEntry = H.DocEntry
        WHERE H.DocStatus = 'O' AND L.LineStatus = 'O' AND L.OpenQty > 0;

    IF @ReqPri > 0
        INSERT INTO #MpSup (ItemCode, SupType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, Qty, SupDue)
        SELECT L.ItemCode, 'POREQ', L.WhsCode, 1470000113, @ReqPri, H.DocNum, L.LineNum, H.DocEntry, L.OpenQty, DATEADD(day, @DockDays, ISNULL(L.ShipDate, H.DocDueDate))
        FROM OPRQ H JOIN PRQ1 L ON L.DocEntry = H.DocEntry
        WHERE H.DocStatus = 'O' AND L.LineStatus = 'O' AND L.OpenQty > 0;

    IF @ApRsInvPri > 0
        INSERT INTO #MpSup (ItemCode, SupType, WhsCode, ObjId, Pri, DocNum, LineNum, DocEntry, Qty, SupDue)
        SELECT L.ItemCode, 'APRINV', L.WhsCode, 18, @ApRsInvPri, H.DocNum, L.LineNum, H.DocEntry, L.OpenQty, DATEADD(day, @DockDays, ISNULL(L.ShipDate, H.DocDueDate))
        FROM OPCH H JOIN PCH1 L ON L.DocEntry = H.DocEntry
        WHERE H.isIns = 'Y' AND H.DocStatus = 'O' AND L.LineStatus = 'O' AND L.OpenQty > 0;

    INSERT INTO [@LBSIPEGD] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_PegDate, U_DemObjId, U_DemPri, U_DemQtyPeg, U_DemDocNum, U_DemLineNum,
        U_DemDocEntry, U_DemQtyReq, U_DemDate, U_FCQ, U_DemLvl, U_DemParItem, U_DemOrdDate, U_DemActQty, U_DemParDocNum, U_DemParDocEntry, U_DemParType)
    SELECT RIGHT('00000000' + CAST(ROW_NUMBER() OVER (ORDER BY D.ItemCode, D.Pri, D.DemDate, D.DocNum, D.LineNum) AS nvarchar(8)), 8),
        RIGHT('00000000' + CAST(ROW_NUMBER() OVER (ORDER BY D.ItemCode, D.Pri, D.DemDate, D.DocNum, D.LineNum) AS nvarchar(8)), 8),
        D.ItemCode, D.DemType, D.WhsCode, @Today, D.ObjId, D.Pri, 0, D.DocNum, D.LineNum,
        D.DocEntry, D.Qty, D.DemDate, D.Fcq, I.Lvl, D.ParItem, D.OrdDate, D.ActQty, D.ParDocNum, D.ParDocEntry, D.ParType
    FROM #MpDem D JOIN #MpItem I ON I.ItemCode = D.ItemCode
    WHERE D.Qty > 0;

    INSERT INTO [@LBSIPEGS] (Code, Name, U_ItemCode, U_SupType, U_SupWhsCode, U_SupDue, U_PegMsg, U_PegCode, U_PegDate, U_SupObjId, U_SupPri, U_SupQtyPeg,
        U_SupDocNum, U_SupLineNum, U_SupDocEntry, U_SupQtyDue, U_SupParItem, U_SupLvl, U_SupParType, U_SupParDocNum, U_SupParDocEntry)
    SELECT RIGHT('00000000' + CAST(ROW_NUMBER() OVER (ORDER BY S.ItemCode, S.SupDue, S.Pri, S.DocNum, S.LineNum) AS nvarchar(8)), 8),
        RIGHT('00000000' + CAST(ROW_NUMBER() OVER (ORDER BY S.ItemCode, S.SupDue, S.Pri, S.DocNum, S.LineNum) AS nvarchar(8)), 8),
        S.ItemCode, S.SupType, S.WhsCode, S.SupDue, NULL, NULL, @Today, S.ObjId, S.Pri, 0,
        S.DocNum, S.LineNum, S.DocEntry, S.Qty, S.ParItem, I.Lvl, S.ParType, S.ParDocNum, S.ParDocEntry
    FROM #MpSup S JOIN #MpItem I ON I.ItemCode = S.ItemCode
    WHERE S.Qty > 0;

    DROP TABLE #MpDem;
    DROP TABLE #MpSup;
END
