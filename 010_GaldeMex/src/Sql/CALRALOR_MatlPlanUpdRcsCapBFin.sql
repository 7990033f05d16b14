-- Resource scheduling of one production order, backward with finite capacity: its resource lines not
-- frozen, last operation first, take the capacity still available (ACap) of their resource and
-- warehouse day by day back from the order's due date, no further back than today; each line ends
-- where the one after it starts. The lines' scheduled start and end (WOR1.U_LBSISStart, U_LBSISEnd)
-- and the order's start (OWOR.U_LBSISStart) are set, and the capacity taken is booked.
CREATE PROCEDURE CALRALOR_MatlPlanUpdRcsCapBFin
    @DocEntry int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;
    DECLARE @Day datetime;
    DECLARE @Bound datetime;
    DECLARE @First datetime;
    DECLARE @Last datetime;
    DECLARE @Seq int;
    DECLARE @Line int;
    DECLARE @Res nvarchar(50);
    DECLARE @Whs nvarchar(8);
    DECLARE @Remain numeric(19,6);
    DECLARE @Cap numeric(19,6);
    DECLARE @Take numeric(19,6);

    SET @Today = CAST(GETDATE() AS date);
    SET @Day = (SELECT DueDate FROM OWOR WHERE DocEntry = @DocEntry);
    SET @Bound = @Today;
    IF @Day IS NULL OR @Day < @Today SET @Day = @Today;
    SELECT C.LineNum, C.ItemCode, ISNULL(NULLIF(C.wareHouse, ''), H.Warehouse) AS WhsCode, C.PlannedQty - ISNULL(C.IssuedQty, 0) AS Req,
        ROW_NUMBER() OVER (ORDER BY ISNULL(C.U_CALRALOROper, 0), C.VisOrder, C.LineNum) AS Seq
    INTO #MpOpBFin
    FROM WOR1 C JOIN OWOR H ON H.DocEntry = C.DocEntry
    WHERE C.DocEntry = @DocEntry AND C.ItemType = 290 AND ISNULL(C.U_CALRALORFrz, 'N') <> 'Y';

    SET @Seq = (SELECT COUNT(*) FROM #MpOpBFin);
    WHILE @Seq >= 1
    BEGIN
        SET @Line = (SELECT LineNum FROM #MpOpBFin WHERE Seq = @Seq);
        SET @Res = (SELECT ItemCode FROM #MpOpBFin WHERE Seq = @Seq);
        SET @Whs = (SELECT WhsCode FROM #MpOpBFin WHERE Seq = @Seq);
        SET @Remain = (SELECT Req FROM #MpOpBFin WHERE Seq = @Seq);
        SET @First = NULL;
        SET @Last = @Day;
        WHILE @Remain > 0.000001 AND @Day >= @Bound
        BEGIN
            SET @Cap = ISNULL((SELECT U_ACap FROM [@LBSIRCS] WHERE U_Resource = @Res AND U_WhsCode = @Whs AND U_Date = @Day), 0);
            IF @Cap > 0.000001
            BEGIN
                SET @Take = CASE WHEN @Cap < @Remain THEN @Cap ELSE @Remain END;
                UPDATE [@LBSIRCS] SET U_SCap = U_SCap + @Take, U_ACap = U_ACap - @Take
                WHERE U_Resource = @Res AND U_WhsCode = @Whs AND U_Date = @Day;
                IF @First IS NULL SET @First = @Day;
                SET @Last = @Day;
                SET @Remain = @Remain - @Take;
            END
            IF @Remain > 0.000001 SET @Day = DATEADD(day, -1, @Day);
        END
        UPDATE WOR1 SET U_LBSISStart = @Last, U_LBSISEnd = ISNULL(@First, @Last) WHERE DocEntry = @DocEntry AND LineNum = @Line;
        SET @Seq = @Seq - 1;
    END

    UPDATE OWOR SET U_LBSISStart = (SELECT MIN(C.U_LBSISStart) FROM WOR1 C WHERE C.DocEntry = OWOR.DocEntry AND C.ItemType = 290)
    WHERE DocEntry = @DocEntry;
    DROP TABLE #MpOpBFin;
END
