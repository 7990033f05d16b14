-- Resource scheduling of all open production orders (planned and released, not complete), as the
-- Production Schedule Resource Board's global scheduling runs it: the capacity records are rebuilt
-- (CALRALOR_MatlPlanCreateResourceCapacityRec); the frozen lines take their capacity first where they
-- are (CALRALOR_MatlPlanUpdRcsCapFFrz / BFrz); then the other orders, by schedule priority and due
-- date, are scheduled by their method (Sch Method: F forward, B backward; the parameters' default
-- when not set) and capacity (Sch Capacity: F finite, I infinite): CALRALOR_MatlPlanUpdRcsCapFFin,
-- FInf, BFin or BInf. A backward order already past due goes forward when its Past Due Auto Fwd Sch
-- (or the parameters' default) is on.
CREATE PROCEDURE CALRALOR_MatlPlanUpdateResourceCapacity
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;
    DECLARE @DefMtd nvarchar(1);
    DECLARE @DefCap nvarchar(1);
    DECLARE @DefAf nvarchar(1);
    DECLARE @DocEntry int;
    DECLARE @Seq int;
    DECLARE @Method nvarchar(1);
    DECLARE @Cap nvarchar(1);

    SET @Today = CAST(GETDATE() AS date);
    SET @DefMtd = ISNULL((SELECT TOP 1 U_SchDefMtd FROM [@LBSIPEGP]), 'B');
    SET @DefCap = ISNULL((SELECT TOP 1 U_SchDefCap FROM [@LBSIPEGP]), 'I');
    SET @DefAf = ISNULL((SELECT TOP 1 U_SchDefAf FROM [@LBSIPEGP]), 'N');

    EXEC CALRALOR_MatlPlanCreateResourceCapacityRec;

    SELECT H.DocEntry, ROW_NUMBER() OVER (ORDER BY ISNULL(H.U_CALRALORSchPri, 5), H.DueDate, H.DocEntry) AS Seq,
        CASE WHEN ISNULL(H.U_CALRALORFrz, 'N') = 'Y' THEN 'Y' ELSE 'N' END AS Frozen,
        ISNULL(NULLIF(H.U_LBSISCHMETH, ''), @DefMtd) AS Method,
        ISNULL(NULLIF(H.U_LBSICAPTYPE, ''), @DefCap) AS CapType,
        CASE WHEN H.DueDate < @Today AND ISNULL(NULLIF(H.U_CALRALORPdAfSch, ''), @DefAf) = 'Y' THEN 'Y' ELSE 'N' END AS AutoFwd
    INTO #MpSchOrd
    FROM OWOR H
    WHERE H.Status IN ('P', 'R') AND ISNULL(H.U_CALRALORSched, 'Ready') <> 'Complete'
      AND EXISTS (SELECT 1 FROM WOR1 C WHERE C.DocEntry = H.DocEntry AND C.ItemType = 290);

    SET @Seq = 1;
    WHILE @Seq <= (SELECT COUNT(*) FROM #MpSchOrd)
    BEGIN
        SET @DocEntry = (SELECT DocEntry FROM #MpSchOrd WHERE Seq = @Seq);
        IF EXISTS (SELECT 1 FROM #MpSchOrd O WHERE O.Seq = @Seq AND O.Frozen = 'Y')
           OR EXISTS (SELECT 1 FROM WOR1 C WHERE C.DocEntry = @DocEntry AND C.ItemType = 290 AND ISNULL(C.U_CALRALORFrz, 'N') = 'Y')
        BEGIN
            IF (SELECT Method FROM #MpSchOrd WHERE Seq = @Seq) = 'F'
                EXEC CALRALOR_MatlPlanUpdRcsCapFFrz @DocEntry;
            ELSE
                EXEC CALRALOR_MatlPlanUpdRcsCapBFrz @DocEntry;
        END
        SET @Seq = @Seq + 1;
    END

    SET @Seq = 1;
    WHILE @Seq <= (SELECT COUNT(*) FROM #MpSchOrd)
    BEGIN
        SET @DocEntry = (SELECT DocEntry FROM #MpSchOrd WHERE Seq = @Seq AND Frozen = 'N');
        SET @Method = (SELECT CASE WHEN AutoFwd = 'Y' THEN 'F' ELSE Method END FROM #MpSchOrd WHERE Seq = @Seq);
        SET @Cap = (SELECT CapType FROM #MpSchOrd WHERE Seq = @Seq);
        IF @DocEntry IS NOT NULL
        BEGIN
            IF @Method = 'F' AND @Cap = 'F'
                EXEC CALRALOR_MatlPlanUpdRcsCapFFin @DocEntry;
            IF @Method = 'F' AND @Cap <> 'F'
                EXEC CALRALOR_MatlPlanUpdRcsCapFInf @DocEntry;
            IF @Method <> 'F' AND @Cap = 'F'
                EXEC CALRALOR_MatlPlanUpdRcsCapBFin @DocEntry;
            IF @Method <> 'F' AND @Cap <> 'F'
                EXEC CALRALOR_MatlPlanUpdRcsCapBInf @DocEntry;
        END
        SET @Seq = @Seq + 1;
    END

    DROP TABLE #MpSchOrd;
END
