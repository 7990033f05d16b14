-- Material planning: when the materials of the open production orders are available (WOR1.U_LBSIAStart),
-- as the component availability windows show it. A component line is available when the last supply
-- pegged to it arrives (stock: today; planned orders: their due date); a component with nothing open
-- to cover is available today. The resource lines of an order get the date its last component is
-- available.
CREATE PROCEDURE CALRALOR_MatlPlanComponentsAvailability
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;

    SET @Today = CAST(GETDATE() AS date);

    UPDATE WOR1 SET U_LBSIAStart = ISNULL((SELECT MAX(R.U_SupDue) FROM [@LBSIPEGR] R
                                           WHERE R.U_DemType = 'PRDBOM' AND R.U_DemDocEntry = WOR1.DocEntry AND R.U_DemLineNum = WOR1.LineNum
                                             AND R.U_SupType IS NOT NULL), @Today)
    WHERE ISNULL(WOR1.ItemType, 4) = 4
      AND EXISTS (SELECT 1 FROM OWOR H WHERE H.DocEntry = WOR1.DocEntry AND H.Status IN ('P', 'R'));

    UPDATE WOR1 SET U_LBSIAStart = ISNULL((SELECT MAX(C.U_LBSIAStart) FROM WOR1 C WHERE C.DocEntry = WOR1.DocEntry AND ISNULL(C.ItemType, 4) = 4), @Today)
    WHERE WOR1.ItemType = 290
      AND EXISTS (SELECT 1 FROM OWOR H WHERE H.DocEntry = WOR1.DocEntry AND H.Status IN ('P', 'R'));
END
