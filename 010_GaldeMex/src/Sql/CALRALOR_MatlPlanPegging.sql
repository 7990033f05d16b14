-- Material planning, pegging of one low level: the open quantities of the supplies are tied to the
-- open quantities of the demands of the same item (and the same warehouse when planning by
-- warehouse), demands in priority then date order, supplies in due-date order, each pair written to
-- @LBSIPEGR with the quantity pegged. Stock on hand (INV) goes first, and only to the demands due
-- within the Allocate Inv Through Days; every other supply then covers what is left.
-- A supply and a demand are pegged where their ranges on the running totals overlap: demand
-- 0-10 and 10-15 against supply 0-12 gives 10 and 2.
CREATE PROCEDURE CALRALOR_MatlPlanPegging
    @Lvl int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;
    DECLARE @PlanByWhs nvarchar(1);
    DECLARE @AllocDays int;
    DECLARE @AllocThru datetime;
    DECLARE @Pass int;
    DECLARE @Next int;

    SET @Today = CAST(GETDATE() AS date);
    SET @PlanByWhs = ISNULL((SELECT TOP 1 U_PlanByWhs FROM [@LBSIPEGP]), 'N');
    SET @AllocDays = ISNULL((SELECT TOP 1 U_AllocInvThruDays FROM [@LBSIPEGP]), 0);
    SET @AllocThru = CASE WHEN @AllocDays > 0 THEN DATEADD(day, @AllocDays, @Today) ELSE '99991231' END;

    SET @Pass = 1;
    WHILE @Pass <= 2
    BEGIN
        SELECT D.Code AS DemCode, D.U_ItemCode AS ItemCode,
            CASE WHEN @PlanByWhs = 'Y' THEN ISNULL(D.U_DemWhsCode, '') ELSE '' END AS WhsCode,
            D.U_DemQtyReq - D.U_DemQtyPeg AS Qty,
            SUM(D.U_DemQtyReq - D.U_DemQtyPeg) OVER (PARTITION BY D.U_ItemCode, CASE WHEN @PlanByWhs = 'Y' THEN ISNULL(D.U_DemWhsCode, '') ELSE '' END
                ORDER BY D.U_DemPri, D.U_DemDate, D.Code ROWS UNBOUNDED PRECEDING) AS CumTo
        INTO #MpPegDem
        FROM [@LBSIPEGD] D
        WHERE D.U_DemLvl = @Lvl AND D.U_DemQtyReq - D.U_DemQtyPeg > 0.000001 AND (@Pass = 2 OR D.U_DemDate <= @AllocThru);

        SELECT S.Code AS SupCode, S.U_ItemCode AS ItemCode,
            CASE WHEN @PlanByWhs = 'Y' THEN ISNULL(S.U_SupWhsCode, '') ELSE '' END AS WhsCode,
            S.U_SupQtyDue - S.U_SupQtyPeg AS Qty,
            SUM(S.U_SupQtyDue - S.U_SupQtyPeg) OVER (PARTITION BY S.U_ItemCode, CASE WHEN @PlanByWhs = 'Y' THEN ISNULL(S.U_SupWhsCode, '') ELSE '' END
                ORDER BY S.U_SupDue, S.U_SupPri, S.Code ROWS UNBOUNDED PRECEDING) AS CumTo
        INTO #MpPegSup
        FROM [@LBSIPEGS] S
        WHERE S.U_SupLvl = @Lvl AND S.U_SupQtyDue - S.U_SupQtyPeg > 0.000001
          AND ((@Pass = 1 AND S.U_SupType = 'INV') OR (@Pass = 2 AND S.U_SupType <> 'INV'));

        SELECT D.DemCode, S.SupCode,
            (CASE WHEN D.CumTo < S.CumTo THEN D.CumTo ELSE S.CumTo END)
              - (CASE WHEN D.CumTo - D.Qty > S.CumTo - S.Qty THEN D.CumTo - D.Qty ELSE S.CumTo - S.Qty END) AS Qty
        INTO #MpPegPair
        FROM #MpPegDem D JOIN #MpPegSup S ON S.ItemCode = D.ItemCode AND S.WhsCode = D.WhsCode
        WHERE S.CumTo - S.Qty < D.CumTo - 0.000001 AND D.CumTo - D.Qty < S.CumTo - 0.000001;

        SET @Next = (SELECT ISNULL(MAX(CAST(Code AS int)), 0) FROM [@LBSIPEGR]);
        INSERT INTO [@LBSIPEGR] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_DemDue, U_SupType, U_SupWhsCode, U_SupDue, U_PegMsg, U_PegCode, U_PegDate,
            U_DemObjId, U_SupObjId, U_SupPri, U_DemPri, U_DemQtyReq, U_SupQtyPeg, U_DemDocNum, U_DemLineNum, U_DemDocEntry, U_SupDocNum, U_SupLineNum,
            U_SupDocEntry, U_DemOrdDate, U_DemActQty, U_DemParItem, U_DemParType, U_DemParDocNum, U_DemParDocEntry, U_SupParItem, U_SupParType,
            U_SupParDocNum, U_SupParDocEntry)
        SELECT RIGHT('00000000' + CAST(@Next + ROW_NUMBER() OVER (ORDER BY P.DemCode, P.SupCode) AS nvarchar(8)), 8),
            RIGHT('00000000' + CAST(@Next + ROW_NUMBER() OVER (ORDER BY P.DemCode, P.SupCode) AS nvarchar(8)), 8),
            D.U_ItemCode, D.U_DemType, D.U_DemWhsCode, D.U_DemDate, S.U_SupType, S.U_SupWhsCode, S.U_SupDue, S.U_PegMsg, S.U_PegCode, @Today,
            D.U_DemObjId, S.U_SupObjId, S.U_SupPri, D.U_DemPri, D.U_DemQtyReq, ROUND(P.Qty, 6), D.U_DemDocNum, D.U_DemLineNum, D.U_DemDocEntry, S.U_SupDocNum, S.U_SupLineNum,
            S.U_SupDocEntry, D.U_DemOrdDate, D.U_DemActQty, D.U_DemParItem, D.U_DemParType, D.U_DemParDocNum, D.U_DemParDocEntry, S.U_SupParItem, S.U_SupParType,
            S.U_SupParDocNum, S.U_SupParDocEntry
        FROM #MpPegPair P JOIN [@LBSIPEGD] D ON D.Code = P.DemCode JOIN [@LBSIPEGS] S ON S.Code = P.SupCode;

        UPDATE [@LBSIPEGD] SET U_DemQtyPeg = U_DemQtyPeg + (SELECT SUM(P.Qty) FROM #MpPegPair P WHERE P.DemCode = [@LBSIPEGD].Code)
        WHERE Code IN (SELECT DemCode FROM #MpPegPair);
        UPDATE [@LBSIPEGS] SET U_SupQtyPeg = U_SupQtyPeg + (SELECT SUM(P.Qty) FROM #MpPegPair P WHERE P.SupCode = [@LBSIPEGS].Code)
        WHERE Code IN (SELECT SupCode FROM #MpPegPair);

        DROP TABLE #MpPegPair;
        DROP TABLE #MpPegSup;
        DROP TABLE #MpPegDem;
        SET @Pass = @Pass + 1;
    END
END
