-- What-if for a new demand: @Qty of @ItemCode needed on @DueDate (today when not given) in @WhsCode
-- (the first planning warehouse when not given). Each row is an item of its bill of materials: the
-- quantity required, what is available (on hand - committed + on order, in the row's warehouse when
-- planning by warehouse, else in all), the shortage and the quantity to order for it (raised to the
-- minimum order quantity and a multiple of the order multiple), the supply type as planning makes it,
-- the lead time, the order-by date (due date less lead time, in working days when the PO / Prod Use
-- SAP Calendar parameter is on) and the total lead time: a short item's own lead time plus the
-- longest total lead time of its short components (0 when nothing is short). A short row that should
-- have been ordered before today is ordered today and due its lead time later (in working days with
-- the calendar, CALRALOR_CalcNextDateSapHol). Only the shortage of a made item is exploded into its
-- components. With @ShortOnly = 'Y' only short rows are returned.
CREATE PROCEDURE LBSIQ_MatlPlanWhatIf
    @ItemCode nvarchar(50),
    @WhsCode nvarchar(8),
    @Qty numeric(19,6),
    @DueDate datetime,
    @PlanByWhs nvarchar(1),
    @ShortOnly nvarchar(1)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;
    DECLARE @PoCal nvarchar(1);
    DECLARE @ProdCal nvarchar(1);
    DECLARE @DockDays int;
    DECLARE @Lvl int;
    DECLARE @MaxLvl int;
    DECLARE @Sort nvarchar(254);
    DECLARE @Due datetime;
    DECLARE @Lead int;
    DECLARE @OrdBy datetime;

    SET @Today = CAST(GETDATE() AS date);
    SET @PoCal = ISNULL((SELECT TOP 1 U_PoUseCalendar FROM [@LBSIPEGP]), 'N');
    SET @ProdCal = ISNULL((SELECT TOP 1 U_ProdUseCalendar FROM [@LBSIPEGP]), 'N');
    SET @DockDays = ISNULL((SELECT TOP 1 U_DockToStockDays FROM [@LBSIPEGP]), 0);
    IF @DueDate IS NULL OR @DueDate < '19010101'
        SET @DueDate = @Today;
    IF ISNULL(@WhsCode, '') = ''
        SET @WhsCode = ISNULL((SELECT TOP 1 U_WhsCode FROM [@LBSIPEGW] ORDER BY U_WhsPri, Code), (SELECT TOP 1 DfltWH FROM OITM WHERE ItemCode = @ItemCode));

    CREATE TABLE #WhatIf (Sort nvarchar(254), ParentSort nvarchar(254), Lvl int, ItemCode nvarchar(50), WhsCode nvarchar(8), QtyReq numeric(19,6),
        OnHand numeric(19,6), IsCommited numeric(19,6), OnOrder numeric(19,6), Shortage numeric(19,6), OrdQty numeric(19,6),
        MinQty numeric(19,6), Mult numeric(19,6), MinLvl numeric(19,6), MaxLvl numeric(19,6), SupType nvarchar(10), Source nvarchar(10),
        SourceWhs nvarchar(8), CardCode nvarchar(15), LeadTime int, TotLeadTime int, DueDate datetime, OrdByDate datetime);
    INSERT INTO #WhatIf (Sort, ParentSort, Lvl, ItemCode, WhsCode, QtyReq, DueDate, TotLeadTime)
    VALUES ('0000', '', 0, @ItemCode, @WhsCode, @Qty, @DueDate, 0);

    SET @Lvl = 0;
    WHILE EXISTS (SELECT 1 FROM #WhatIf WHERE Lvl = @Lvl) AND @Lvl < 20
    BEGIN
        UPDATE #WhatIf SET
            OnHand = ISNULL((SELECT SUM(W.OnHand) FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND (@PlanByWhs <> 'Y' OR W.WhsCode = #WhatIf.WhsCode)), 0),
            IsCommited = ISNULL((SELECT SUM(W.IsCommited) FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND (@PlanByWhs <> 'Y' OR W.WhsCode = #WhatIf.WhsCode)), 0),
            OnOrder = ISNULL((SELECT SUM(W.OnOrder) FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND (@PlanByWhs <> 'Y' OR W.WhsCode = #WhatIf.WhsCode)), 0),
            MinLvl = ISNULL((SELECT SUM(W.MinStock) FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND W.WhsCode = #WhatIf.WhsCode), 0),
            MaxLvl = ISNULL((SELECT SUM(W.MaxStock) FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND W.WhsCode = #WhatIf.WhsCode), 0),
            Source = ISNULL((SELECT TOP 1 W.U_CALRALORSource FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND W.WhsCode = #WhatIf.WhsCode), ''),
            SourceWhs = ISNULL((SELECT TOP 1 W.U_CALRALORXfrFrom FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND W.WhsCode = #WhatIf.WhsCode), ''),
            MinQty = ISNULL((SELECT TOP 1 NULLIF(W.U_CALRALORMinOrdrQty, 0) FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND W.WhsCode = #WhatIf.WhsCode),
                            ISNULL((SELECT I.MinOrdrQty FROM OITM I WHERE I.ItemCode = #WhatIf.ItemCode), 0)),
            Mult = ISNULL((SELECT TOP 1 NULLIF(W.U_CALRALOROrdrMulti, 0) FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND W.WhsCode = #WhatIf.WhsCode),
                          ISNULL((SELECT I.OrdrMulti FROM OITM I WHERE I.ItemCode = #WhatIf.ItemCode), 0)),
            LeadTime = ISNULL((SELECT TOP 1 NULLIF(W.U_CALRALORLeadTime, 0) FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND W.WhsCode = #WhatIf.WhsCode),
                              ISNULL((SELECT I.LeadTime FROM OITM I WHERE I.ItemCode = #WhatIf.ItemCode), 0)),
            CardCode = ISNULL((SELECT TOP 1 NULLIF(W.U_CALRALORDefVend, '') FROM OITW W WHERE W.ItemCode = #WhatIf.ItemCode AND W.WhsCode = #WhatIf.WhsCode),
                              (SELECT I.CardCode FROM OITM I WHERE I.ItemCode = #WhatIf.ItemCode))
        WHERE Lvl = @Lvl;

        UPDATE #WhatIf SET SupType = (SELECT CASE WHEN #WhatIf.Source = 'T' AND #WhatIf.SourceWhs <> '' THEN 'TOR'
                                                  WHEN #WhatIf.Source = 'M' THEN 'PRD' WHEN #WhatIf.Source = 'B' THEN 'PO'
                                                  WHEN ISNULL(I.Phantom, 'N') = 'Y' THEN 'PHTM'
                                                  WHEN I.PrcrmntMtd = 'M' AND I.U_LBSIPOrdType = 'PO' THEN 'PO'
                                                  WHEN I.PrcrmntMtd = 'M' AND I.U_LBSIPOrdType = 'PQT' THEN 'PQT'
                                                  WHEN I.PrcrmntMtd = 'M' THEN 'PRD'
                                                  WHEN I.U_LBSIPOrdType = 'PQT' THEN 'PQT'
                                                  ELSE 'PO' END
                                      FROM OITM I WHERE I.ItemCode = #WhatIf.ItemCode)
        WHERE Lvl = @Lvl;
        UPDATE #WhatIf SET Source = CASE WHEN SupType = 'TOR' THEN 'Transfer' WHEN SupType IN ('PRD', 'PHTM') THEN 'Make' ELSE 'Buy' END,
            LeadTime = CASE WHEN SupType = 'PHTM' THEN 0 WHEN SupType IN ('PO', 'PQT') THEN LeadTime + @DockDays ELSE LeadTime END,
            CardCode = CASE WHEN SupType IN ('PO', 'PQT') THEN CardCode ELSE NULL END,
            SourceWhs = CASE WHEN SupType = 'TOR' THEN SourceWhs ELSE NULL END
        WHERE Lvl = @Lvl;

        UPDATE #WhatIf SET Shortage = CASE WHEN QtyReq > OnHand - IsCommited + OnOrder THEN QtyReq - (OnHand - IsCommited + OnOrder) ELSE 0 END
        WHERE Lvl = @Lvl;
        UPDATE #WhatIf SET OrdQty = Shortage WHERE Lvl = @Lvl;
        UPDATE #WhatIf SET OrdQty = MinQty WHERE Lvl = @Lvl AND Shortage > 0 AND OrdQty < MinQty;
        UPDATE #WhatIf SET OrdQty = CEILING(ROUND(OrdQty * 1.0 / Mult, 6)) * Mult WHERE Lvl = @Lvl AND Shortage > 0 AND Mult > 0;
        UPDATE #WhatIf SET OrdByDate = DATEADD(day, -LeadTime, DueDate) WHERE Lvl = @Lvl;

        SET @Sort = (SELECT MIN(Sort) FROM #WhatIf WHERE Lvl = @Lvl AND LeadTime > 0
                     AND ((SupType IN ('PRD', 'PHTM') AND @ProdCal = 'Y') OR (SupType NOT IN ('PRD', 'PHTM') AND @PoCal = 'Y')));
        WHILE @Sort IS NOT NULL
        BEGIN
            SET @Due = (SELECT DueDate FROM #WhatIf WHERE Sort = @Sort);
            SET @Lead = (SELECT LeadTime FROM #WhatIf WHERE Sort = @Sort);
            EXEC CALRALOR_CalcDateStartSapHol @Due, @Lead, @OrdBy OUTPUT;
            UPDATE #WhatIf SET OrdByDate = @OrdBy WHERE Sort = @Sort;
            SET @Sort = (SELECT MIN(Sort) FROM #WhatIf WHERE Lvl = @Lvl AND LeadTime > 0 AND Sort > @Sort
                         AND ((SupType IN ('PRD', 'PHTM') AND @ProdCal = 'Y') OR (SupType NOT IN ('PRD', 'PHTM') AND @PoCal = 'Y')));
        END

        UPDATE #WhatIf SET OrdByDate = @Today, DueDate = DATEADD(day, LeadTime, @Today)
        WHERE Lvl = @Lvl AND Shortage > 0 AND OrdByDate < @Today
          AND NOT ((SupType IN ('PRD', 'PHTM') AND @ProdCal = 'Y') OR (SupType NOT IN ('PRD', 'PHTM') AND @PoCal = 'Y'));
        SET @Sort = (SELECT MIN(Sort) FROM #WhatIf WHERE Lvl = @Lvl AND Shortage > 0 AND OrdByDate < @Today
                     AND ((SupType IN ('PRD', 'PHTM') AND @ProdCal = 'Y') OR (SupType NOT IN ('PRD', 'PHTM') AND @PoCal = 'Y')));
        WHILE @Sort IS NOT NULL
        BEGIN
            SET @Lead = (SELECT LeadTime FROM #WhatIf WHERE Sort = @Sort);
            EXEC CALRALOR_CalcNextDateSapHol @Today, @Lead, @Due OUTPUT;
            UPDATE #WhatIf SET OrdByDate = @Today, DueDate = @Due WHERE Sort = @Sort;
            SET @Sort = (SELECT MIN(Sort) FROM #WhatIf WHERE Lvl = @Lvl AND Shortage > 0 AND OrdByDate < @Today AND Sort > @Sort
                         AND ((SupType IN ('PRD', 'PHTM') AND @ProdCal = 'Y') OR (SupType NOT IN ('PRD', 'PHTM') AND @PoCal = 'Y')));
        END

        INSERT INTO #WhatIf (Sort, ParentSort, Lvl, ItemCode, WhsCode, QtyReq, DueDate, TotLeadTime)
        SELECT P.Sort + '.' + RIGHT('0000' + CAST(B.VisOrder AS nvarchar(10)), 4), P.Sort, @Lvl + 1, B.Code,
            CASE WHEN @PlanByWhs = 'Y' THEN ISNULL(NULLIF(B.Warehouse, ''), P.WhsCode) ELSE P.WhsCode END,
            P.Shortage * B.Quantity * 1.0 / ISNULL(NULLIF(T.Qauntity, 0), 1), P.OrdByDate, 0
        FROM #WhatIf P JOIN OITT T ON T.Code = P.ItemCode JOIN ITT1 B ON B.Father = P.ItemCode
        WHERE P.Lvl = @Lvl AND P.Shortage > 0 AND P.SupType IN ('PRD', 'PHTM') AND ISNULL(B.Type, 4) = 4 AND B.Quantity > 0;
        SET @Lvl = @Lvl + 1;
    END

    SET @MaxLvl = (SELECT MAX(Lvl) FROM #WhatIf);
    WHILE @MaxLvl >= 0
    BEGIN
        UPDATE #WhatIf SET TotLeadTime = CASE WHEN Shortage > 0
                                              THEN LeadTime + ISNULL((SELECT MAX(C.TotLeadTime) FROM #WhatIf C WHERE C.ParentSort = #WhatIf.Sort AND C.Shortage > 0), 0)
                                              ELSE 0 END
        WHERE Lvl = @MaxLvl;
        SET @MaxLvl = @MaxLvl - 1;
    END

    SELECT CAST(ROW_NUMBER() OVER (ORDER BY W.Sort) AS int) AS RowNum, 'N' AS 'Select', W.SupType,
        SUBSTRING('........................................', 1, W.Lvl * 2) + W.ItemCode AS Item, W.ItemCode, I.ItemName, I.InvntryUom AS UOM,
        W.QtyReq, W.OrdQty, W.WhsCode, W.OrdByDate, W.DueDate, CAST(W.LeadTime AS int) AS LeadTime, CAST(W.TotLeadTime AS int) AS TotLeadTime,
        'N' AS UsePrefSup, W.CardCode, C.CardName, W.SourceWhs AS U_SourceWhs, W.Source, I.InvntItem, '' AS DocNum, '' AS DocEntry,
        W.Shortage, W.OnHand, W.IsCommited AS 'Committed', W.OnOrder, W.MinQty AS MinOrdrQty, W.Mult AS OrdrMulti, ISNULL(I.U_LBSIEOQ, 0) AS EOQ,
        CASE WHEN W.MinQty > 0 THEN 'Y' ELSE 'N' END AS U_UseMin, ISNULL(I.NumInBuy, 0) AS NumInBuy, W.MinLvl, W.MaxLvl, W.Sort
    FROM #WhatIf W JOIN OITM I ON I.ItemCode = W.ItemCode LEFT JOIN OCRD C ON C.CardCode = W.CardCode
    WHERE @ShortOnly <> 'Y' OR W.Shortage > 0
    ORDER BY W.Sort;

    DROP TABLE #WhatIf;
END
