-- Material planning: the projected availability of every planned item in every warehouse it has
-- demand or supply in (@LBSIMATLPA), as the Item Projected Availability window shows it: the stock
-- on hand first, then each supply (planned ones as PLN and their type) and each demand (as a negative
-- quantity) in date order, supplies before demands on the same day. CALRALOR_MatlPlanProjOH then
-- adds the running projected on hand.
CREATE PROCEDURE CALRALOR_MatlPlanCreateProjAvail
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;

    SET @Today = CAST(GETDATE() AS date);
    DELETE FROM [@LBSIMATLPA];

    SELECT X.ItemCode, X.WhsCode, X.DueDate, X.PType, X.Ord, X.DocNum, X.DocEntry, X.DocLn, X.Quantity,
        X.ParItem, X.ParType, X.ParDocNum, X.ParDocEntry, X.Src
    INTO #MpAvail
    FROM (SELECT W.ItemCode AS ItemCode, W.WhsCode AS WhsCode, @Today AS DueDate, 'ONHAND' AS PType, 0 AS Ord, NULL AS DocNum, NULL AS DocEntry, NULL AS DocLn,
              W.OnHand AS Quantity, NULL AS ParItem, NULL AS ParType, NULL AS ParDocNum, NULL AS ParDocEntry, '' AS Src
          FROM OITW W
          WHERE EXISTS (SELECT 1 FROM [@LBSIPEGD] D WHERE D.U_ItemCode = W.ItemCode AND D.U_DemWhsCode = W.WhsCode)
             OR EXISTS (SELECT 1 FROM [@LBSIPEGS] S WHERE S.U_ItemCode = W.ItemCode AND S.U_SupWhsCode = W.WhsCode)
          UNION ALL
          SELECT S.U_ItemCode, S.U_SupWhsCode, S.U_SupDue, CASE WHEN S.U_SupDocNum IS NULL THEN 'PLN' + S.U_SupType ELSE S.U_SupType END, 1,
              S.U_SupDocNum, S.U_SupDocEntry, S.U_SupLineNum, S.U_SupQtyDue, S.U_SupParItem, S.U_SupParType, S.U_SupParDocNum, S.U_SupParDocEntry, S.Code
          FROM [@LBSIPEGS] S
          WHERE S.U_SupType <> 'INV'
          UNION ALL
          SELECT D.U_ItemCode, D.U_DemWhsCode, D.U_DemDate, D.U_DemType, 2,
              D.U_DemDocNum, D.U_DemDocEntry, D.U_DemLineNum, -D.U_DemQtyReq, D.U_DemParItem, D.U_DemParType, D.U_DemParDocNum, D.U_DemParDocEntry, D.Code
          FROM [@LBSIPEGD] D) X;

    INSERT INTO [@LBSIMATLPA] (Code, Name, U_ItemCode, U_WhsCode, U_LineNum, U_DueDate, U_PType, U_DocNum, U_DocEntry, U_DocLn, U_Quantity,
        U_ProjOnHand, U_Message, U_DemParItem, U_DemParType, U_DemParDocNum, U_DemParDocEntry)
    SELECT RIGHT('00000000' + CAST(ROW_NUMBER() OVER (ORDER BY A.ItemCode, A.WhsCode, CASE WHEN A.Ord = 0 THEN 0 ELSE 1 END, A.DueDate, A.Ord, A.Src) AS nvarchar(8)), 8),
        RIGHT('00000000' + CAST(ROW_NUMBER() OVER (ORDER BY A.ItemCode, A.WhsCode, CASE WHEN A.Ord = 0 THEN 0 ELSE 1 END, A.DueDate, A.Ord, A.Src) AS nvarchar(8)), 8),
        A.ItemCode, A.WhsCode,
        ROW_NUMBER() OVER (PARTITION BY A.ItemCode, A.WhsCode ORDER BY CASE WHEN A.Ord = 0 THEN 0 ELSE 1 END, A.DueDate, A.Ord, A.Src),
        A.DueDate, A.PType, A.DocNum, A.DocEntry, A.DocLn, A.Quantity, 0, NULL, A.ParItem, A.ParType, A.ParDocNum, A.ParDocEntry
    FROM #MpAvail A
    WHERE A.WhsCode IS NOT NULL;

    DROP TABLE #MpAvail;
    EXEC CALRALOR_MatlPlanProjOH;
END
