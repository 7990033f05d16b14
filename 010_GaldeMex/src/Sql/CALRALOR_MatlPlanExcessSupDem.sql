-- Material planning, after all levels are pegged: what is left over goes to @LBSIPEGR on its own.
-- Supply no demand takes (no demand type): an order no demand needs at all is to be cancelled, one
-- partly needed to be reduced; stock and planned orders left over are excess.
-- Demand no supply covers (no supply type): a shortage.
CREATE PROCEDURE CALRALOR_MatlPlanExcessSupDem
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;
    DECLARE @Next int;

    SET @Today = CAST(GETDATE() AS date);

    SET @Next = (SELECT ISNULL(MAX(CAST(Code AS int)), 0) FROM [@LBSIPEGR]);
    INSERT INTO [@LBSIPEGR] (Code, Name, U_ItemCode, U_SupType, U_SupWhsCode, U_SupDue, U_PegMsg, U_PegCode, U_PegDate, U_SupObjId, U_SupPri,
        U_DemQtyReq, U_SupQtyPeg, U_SupDocNum, U_SupLineNum, U_SupDocEntry, U_SupParItem, U_SupParType, U_SupParDocNum, U_SupParDocEntry)
    SELECT RIGHT('00000000' + CAST(@Next + ROW_NUMBER() OVER (ORDER BY S.Code) AS nvarchar(8)), 8),
        RIGHT('00000000' + CAST(@Next + ROW_NUMBER() OVER (ORDER BY S.Code) AS nvarchar(8)), 8),
        S.U_ItemCode, S.U_SupType, S.U_SupWhsCode, S.U_SupDue,
        CASE WHEN S.U_SupType = 'INV' THEN 'Excess Inventory'
             WHEN S.U_SupDocNum IS NULL THEN 'Excess Planned Quantity'
             WHEN S.U_SupQtyPeg <= 0.000001 THEN 'Cancel - No Demand'
             ELSE 'Reduce Quantity' END,
        CASE WHEN S.U_SupType = 'INV' OR S.U_SupDocNum IS NULL THEN 'EXC' WHEN S.U_SupQtyPeg <= 0.000001 THEN 'CAN' ELSE 'RED' END,
        @Today, S.U_SupObjId, S.U_SupPri, 0, ROUND(S.U_SupQtyDue - S.U_SupQtyPeg, 6), S.U_SupDocNum, S.U_SupLineNum, S.U_SupDocEntry,
        S.U_SupParItem, S.U_SupParType, S.U_SupParDocNum, S.U_SupParDocEntry
    FROM [@LBSIPEGS] S
    WHERE S.U_SupQtyDue - S.U_SupQtyPeg > 0.000001;

    SET @Next = (SELECT ISNULL(MAX(CAST(Code AS int)), 0) FROM [@LBSIPEGR]);
    INSERT INTO [@LBSIPEGR] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_DemDue, U_PegMsg, U_PegCode, U_PegDate, U_DemObjId, U_DemPri,
        U_DemQtyReq, U_SupQtyPeg, U_DemDocNum, U_DemLineNum, U_DemDocEntry, U_DemOrdDate, U_DemActQty, U_DemParItem, U_DemParType, U_DemParDocNum, U_DemParDocEntry)
    SELECT RIGHT('00000000' + CAST(@Next + ROW_NUMBER() OVER (ORDER BY D.Code) AS nvarchar(8)), 8),
        RIGHT('00000000' + CAST(@Next + ROW_NUMBER() OVER (ORDER BY D.Code) AS nvarchar(8)), 8),
        D.U_ItemCode, D.U_DemType, D.U_DemWhsCode, D.U_DemDate, 'Shortage - No Supply', 'SHORT', @Today, D.U_DemObjId, D.U_DemPri,
        D.U_DemQtyReq, 0, D.U_DemDocNum, D.U_DemLineNum, D.U_DemDocEntry, D.U_DemOrdDate, D.U_DemActQty, D.U_DemParItem, D.U_DemParType,
        D.U_DemParDocNum, D.U_DemParDocEntry
    FROM [@LBSIPEGD] D
    WHERE D.U_DemQtyReq - D.U_DemQtyPeg > 0.000001;
END
