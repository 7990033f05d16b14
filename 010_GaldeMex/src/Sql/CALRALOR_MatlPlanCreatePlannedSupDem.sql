-- Material planning, planned orders of one low level: while a demand of the level is not fully
-- pegged, a planned supply is made for it (@LBSIPEGS, no document) with its order recommendation
-- (CALRALOR_MatlPlanCreateOrdRec), and pegged (CALRALOR_MatlPlanPegging).
-- The planned order covers the open demand of the item and warehouse due within the days of supply
-- (item warehouse Days Supply, else the PO / Prod / Transfer Days Supply parameter) from the first
-- open demand, raised to the yield, rounded up when Round Up Planned Supply is on, to the minimum
-- order quantity and to a multiple of the order multiple (item warehouse values first, then the item's).
-- Its type: the item warehouse Source (M make, B buy, T transfer), else phantom items PHTM, make
-- items by Planning Order Type (PRDORD production, PO, PQT quotation), buy items PO (PQT when so set).
-- It is due on that first demand's date; it is ordered by the due date less the lead time (item
-- warehouse Lead Time, else the item's; purchases also the dock-to-stock days), in working days
-- (CALRALOR_CalcDateStartSapHol) when PO / Prod Use SAP Calendar is on.
-- Made and phantom items add planned demands (PLNBOM) for their components at a lower level, due as
-- Component Due Date says (S and O: the order-by date, D: the due date); planned transfers add a
-- planned demand (PLNTOR) in the warehouse they come from, at the same level.
CREATE PROCEDURE CALRALOR_MatlPlanCreatePlannedSupDem
    @Lvl int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;
    DECLARE @PlanByWhs nvarchar(1);
    DECLARE @MainWhs nvarchar(8);
    DECLARE @PODays int;
    DECLARE @ProdDays int;
    DECLARE @ToDays int;
    DECLARE @RndUp nvarchar(1);
    DECLARE @PoCal nvarchar(1);
    DECLARE @ProdCal nvarchar(1);
    DECLARE @DockDays int;
    DECLARE @CompDue nvarchar(1);
    DECLARE @ProdCPri int;
    DECLARE @DemCode nvarchar(50);
    DECLARE @Item nvarchar(50);
    DECLARE @Whs nvarchar(8);
    DECLARE @Due datetime;
    DECLARE @OrdBy datetime;
    DECLARE @CompDate datetime;
    DECLARE @First numeric(19,6);
    DECLARE @Qty numeric(19,6);
    DECLARE @Source nvarchar(1);
    DECLARE @FromWhs nvarchar(8);
    DECLARE @SupType nvarchar(10);
    DECLARE @Lead int;
    DECLARE @Days int;
    DECLARE @Min numeric(19,6);
    DECLARE @Mult numeric(19,6);
    DECLARE @Yield numeric(19,6);
    DECLARE @Next int;
    DECLARE @Guard int;

    SET @Today = CAST(GETDATE() AS date);
    SET @PlanByWhs = ISNULL((SELECT TOP 1 U_PlanByWhs FROM [@LBSIPEGP]), 'N');
    SET @PODays = ISNULL((SELECT TOP 1 U_PODaysSupply FROM [@LBSIPEGP]), 0);
    SET @ProdDays = ISNULL((SELECT TOP 1 U_ProdDaysSupply FROM [@LBSIPEGP]), 0);
    SET @ToDays = ISNULL((SELECT TOP 1 U_ToDaysSupply FROM [@LBSIPEGP]), 0);
    SET @RndUp = ISNULL((SELECT TOP 1 U_RndUpPlanSup FROM [@LBSIPEGP]), 'N');
    SET @PoCal = ISNULL((SELECT TOP 1 U_PoUseCalendar FROM [@LBSIPEGP]), 'N');
    SET @ProdCal = ISNULL((SELECT TOP 1 U_ProdUseCalendar FROM [@LBSIPEGP]), 'N');
    SET @DockDays = ISNULL((SELECT TOP 1 U_DockToStockDays FROM [@LBSIPEGP]), 0);
    SET @CompDue = ISNULL((SELECT TOP 1 U_PrdOrdCParDue FROM [@LBSIPEGP]), 'D');
    SET @ProdCPri = ISNULL((SELECT TOP 1 U_ProdCPri FROM [@LBSIPEGP]), 1);
    IF @ProdCPri <= 0 SET @ProdCPri = 1;
    SET @MainWhs = (SELECT TOP 1 U_WhsCode FROM [@LBSIPEGW] ORDER BY U_WhsPri, Code);
    IF @MainWhs IS NULL SET @MainWhs = (SELECT TOP 1 WhsCode FROM OWHS ORDER BY WhsCode);

    SET @Guard = 0;
    SET @DemCode = (SELECT TOP 1 D.Code FROM [@LBSIPEGD] D
                    WHERE D.U_DemLvl = @Lvl AND D.U_DemQtyReq - D.U_DemQtyPeg > 0.000001
                    ORDER BY D.U_ItemCode, D.U_DemPri, D.U_DemDate, D.Code);
    WHILE @DemCode IS NOT NULL AND @Guard < 2000
    BEGIN
        SET @Item = (SELECT U_ItemCode FROM [@LBSIPEGD] WHERE Code = @DemCode);
        SET @Due = (SELECT U_DemDate FROM [@LBSIPEGD] WHERE Code = @DemCode);
        SET @First = (SELECT U_DemQtyReq - U_DemQtyPeg FROM [@LBSIPEGD] WHERE Code = @DemCode);
        SET @Whs = @MainWhs;
        IF @PlanByWhs = 'Y'
            SET @Whs = ISNULL((SELECT NULLIF(U_DemWhsCode, '') FROM [@LBSIPEGD] WHERE Code = @DemCode), @MainWhs);

        SET @Source = ISNULL((SELECT TOP 1 U_CALRALORSource FROM OITW WHERE ItemCode = @Item AND WhsCode = @Whs), '');
        SET @FromWhs = ISNULL((SELECT TOP 1 U_CALRALORXfrFrom FROM OITW WHERE ItemCode = @Item AND WhsCode = @Whs), '');
        IF @Source = 'T' AND (@PlanByWhs <> 'Y' OR @FromWhs = '' OR @FromWhs = @Whs) SET @Source = '';
        SET @SupType = (SELECT CASE WHEN @Source = 'T' THEN 'TOR' WHEN @Source = 'M' THEN 'PRD' WHEN @Source = 'B' THEN 'PO'
                                    WHEN ISNULL(Phantom, 'N') = 'Y' THEN 'PHTM'
                                    WHEN PrcrmntMtd = 'M' AND U_LBSIPOrdType = 'PO' THEN 'PO'
                                    WHEN PrcrmntMtd = 'M' AND U_LBSIPOrdType = 'PQT' THEN 'PQT'
                                    WHEN PrcrmntMtd = 'M' THEN 'PRD'
                                    WHEN U_LBSIPOrdType = 'PQT' THEN 'PQT'
                                    ELSE 'PO' END
                        FROM OITM WHERE ItemCode = @Item);
        IF @SupType IS NULL SET @SupType = 'PO';
        IF @SupType <> 'TOR' SET @FromWhs = '';

        SET @Lead = ISNULL((SELECT TOP 1 NULLIF(U_CALRALORLeadTime, 0) FROM OITW WHERE ItemCode = @Item AND WhsCode = @Whs),
                           ISNULL((SELECT LeadTime FROM OITM WHERE ItemCode = @Item), 0));
        IF @SupType = 'PHTM' SET @Lead = 0;
        IF @SupType IN ('PO', 'PQT') SET @Lead = @Lead + @DockDays;
        SET @Days = ISNULL((SELECT TOP 1 NULLIF(U_CALRALORDaySupply, 0) FROM OITW WHERE ItemCode = @Item AND WhsCode = @Whs),
                           CASE WHEN @SupType = 'TOR' THEN @ToDays WHEN @SupType IN ('PRD', 'PHTM') THEN @ProdDays ELSE @PODays END);
        SET @Min = ISNULL((SELECT TOP 1 NULLIF(U_CALRALORMinOrdrQty, 0) FROM OITW WHERE ItemCode = @Item AND WhsCode = @Whs),
                          ISNULL((SELECT MinOrdrQty FROM OITM WHERE ItemCode = @Item), 0));
        SET @Mult = ISNULL((SELECT TOP 1 NULLIF(U_CALRALOROrdrMulti, 0) FROM OITW WHERE ItemCode = @Item AND WhsCode = @Whs),
                           ISNULL((SELECT OrdrMulti FROM OITM WHERE ItemCode = @Item), 0));
        SET @Yield = ISNULL((SELECT U_CALRALORYield FROM OITM WHERE ItemCode = @Item), 0);

        SET @Qty = (SELECT SUM(D.U_DemQtyReq - D.U_DemQtyPeg) FROM [@LBSIPEGD] D
                    WHERE D.U_ItemCode = @Item AND D.U_DemLvl = @Lvl AND D.U_DemQtyReq - D.U_DemQtyPeg > 0.000001
                      AND (@PlanByWhs <> 'Y' OR ISNULL(NULLIF(D.U_DemWhsCode, ''), @MainWhs) = @Whs)
                      AND D.U_DemDate <= DATEADD(day, CASE WHEN @Days > 1 THEN @Days - 1 ELSE 0 END, @Due));
        IF @Qty IS NULL OR @Qty < @First SET @Qty = @First;
        IF @SupType IN ('PRD', 'PHTM') AND @Yield > 0 AND @Yield < 100 SET @Qty = @Qty * 100.0 / @Yield;
        IF @RndUp = 'Y' SET @Qty = CEILING(ROUND(@Qty, 6));
        IF @Min > 0 AND @Qty < @Min SET @Qty = @Min;
        IF @Mult > 0 SET @Qty = CEILING(ROUND(@Qty * 1.0 / @Mult, 6)) * @Mult;

        SET @OrdBy = DATEADD(day, -@Lead, @Due);
        IF @Lead > 0 AND ((@SupType IN ('PRD', 'PHTM') AND @ProdCal = 'Y') OR (@SupType NOT IN ('PRD', 'PHTM') AND @PoCal = 'Y'))
            EXEC CALRALOR_CalcDateStartSapHol @Due, @Lead, @OrdBy OUTPUT;

        SET @Next = (SELECT ISNULL(MAX(CAST(Code AS int)), 0) + 1 FROM [@LBSIPEGS]);
        INSERT INTO [@LBSIPEGS] (Code, Name, U_ItemCode, U_SupType, U_SupWhsCode, U_SupDue, U_PegMsg, U_PegCode, U_PegDate, U_SupObjId, U_SupPri, U_SupQtyPeg,
            U_SupDocNum, U_SupLineNum, U_SupDocEntry, U_SupQtyDue, U_SupLvl)
        VALUES (RIGHT('00000000' + CAST(@Next AS nvarchar(8)), 8), RIGHT('00000000' + CAST(@Next AS nvarchar(8)), 8), @Item, @SupType, @Whs, @Due,
            'Planned Order', 'PLN', @Today, 0, 9, 0, NULL, NULL, NULL, @Qty, @Lvl);

        EXEC CALRALOR_MatlPlanCreateOrdRec @Item, @Whs, @SupType, @Qty, @Due, @OrdBy, @FromWhs;

        IF @SupType IN ('PRD', 'PHTM')
        BEGIN
            SET @CompDate = CASE WHEN @CompDue = 'D' THEN @Due ELSE @OrdBy END;
            SET @Next = (SELECT ISNULL(MAX(CAST(Code AS int)), 0) FROM [@LBSIPEGD]);
            INSERT INTO [@LBSIPEGD] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_PegDate, U_DemObjId, U_DemPri, U_DemQtyPeg, U_DemDocNum, U_DemLineNum,
                U_DemDocEntry, U_DemQtyReq, U_DemDate, U_FCQ, U_DemLvl, U_DemParItem, U_DemOrdDate, U_DemActQty, U_DemParDocNum, U_DemParDocEntry, U_DemParType)
            SELECT RIGHT('00000000' + CAST(@Next + ROW_NUMBER() OVER (ORDER BY B.VisOrder, B.Code) AS nvarchar(8)), 8),
                RIGHT('00000000' + CAST(@Next + ROW_NUMBER() OVER (ORDER BY B.VisOrder, B.Code) AS nvarchar(8)), 8),
                B.Code, 'PLNBOM', CASE WHEN @PlanByWhs = 'Y' THEN ISNULL(NULLIF(B.Warehouse, ''), @Whs) ELSE @Whs END, @Today, 0, @ProdCPri, 0, NULL, NULL,
                NULL, @Qty * B.Quantity * 1.0 / ISNULL(NULLIF(T.Qauntity, 0), 1), @CompDate, 0, I.Lvl, @Item, @OrdBy,
                @Qty * B.Quantity * 1.0 / ISNULL(NULLIF(T.Qauntity, 0), 1), NULL, NULL, @SupType
            FROM ITT1 B JOIN OITT T ON T.Code = B.Father JOIN #MpItem I ON I.ItemCode = B.Code
            WHERE B.Father = @Item AND ISNULL(B.Type, 4) = 4 AND B.Quantity > 0;
        END

        IF @SupType = 'TOR'
        BEGIN
            SET @Next = (SELECT ISNULL(MAX(CAST(Code AS int)), 0) + 1 FROM [@LBSIPEGD]);
            INSERT INTO [@LBSIPEGD] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_PegDate, U_DemObjId, U_DemPri, U_DemQtyPeg, U_DemDocNum, U_DemLineNum,
                U_DemDocEntry, U_DemQtyReq, U_DemDate, U_FCQ, U_DemLvl, U_DemParItem, U_DemOrdDate, U_DemActQty, U_DemParDocNum, U_DemParDocEntry, U_DemParType)
            VALUES (RIGHT('00000000' + CAST(@Next AS nvarchar(8)), 8), RIGHT('00000000' + CAST(@Next AS nvarchar(8)), 8), @Item, 'PLNTOR', @FromWhs, @Today, 0,
                @ProdCPri, 0, NULL, NULL, NULL, @Qty, @OrdBy, 0, @Lvl, @Item, @OrdBy, @Qty, NULL, NULL, 'TOR');
        END

        EXEC CALRALOR_MatlPlanPegging @Lvl;

        SET @Guard = @Guard + 1;
        SET @DemCode = (SELECT TOP 1 D.Code FROM [@LBSIPEGD] D
                        WHERE D.U_DemLvl = @Lvl AND D.U_DemQtyReq - D.U_DemQtyPeg > 0.000001
                        ORDER BY D.U_ItemCode, D.U_DemPri, D.U_DemDate, D.Code);
    END
END
