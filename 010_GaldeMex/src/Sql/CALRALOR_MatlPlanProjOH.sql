-- Material planning: the projected on hand of the projected availability lines (@LBSIMATLPA): the
-- running total of each item and warehouse in line order, with a message where it falls below zero
-- or below the warehouse's safety stock (or inventory minimum, as Use Safety Stock or Inv. Min. says).
CREATE PROCEDURE CALRALOR_MatlPlanProjOH
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @UseSsMin nvarchar(1);

    SET @UseSsMin = ISNULL((SELECT TOP 1 U_UseSsMin FROM [@LBSIPEGP]), 'S');

    SELECT PA.Code, SUM(PA.U_Quantity) OVER (PARTITION BY PA.U_ItemCode, PA.U_WhsCode ORDER BY PA.U_LineNum ROWS UNBOUNDED PRECEDING) AS OnHand
    INTO #MpProjOH
    FROM [@LBSIMATLPA] PA;

    UPDATE [@LBSIMATLPA] SET U_ProjOnHand = (SELECT P.OnHand FROM #MpProjOH P WHERE P.Code = [@LBSIMATLPA].Code);

    UPDATE [@LBSIMATLPA] SET U_Message =
        CASE WHEN U_ProjOnHand < -0.000001 THEN 'Projected On Hand Negative'
             WHEN U_ProjOnHand < ISNULL((SELECT CASE WHEN @UseSsMin = 'M' THEN W.MinStock ELSE W.U_LBSISSQ END FROM OITW W
                                         WHERE W.ItemCode = [@LBSIMATLPA].U_ItemCode AND W.WhsCode = [@LBSIMATLPA].U_WhsCode), 0) - 0.000001
             THEN 'Below Safety Stock'
             ELSE NULL END;

    DROP TABLE #MpProjOH;
END
