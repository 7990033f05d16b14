-- Resource scheduling of one production order, its frozen lines (all its resource lines when the
-- order is frozen), scheduled backward: their scheduled start and end are kept; their load is booked on their
-- resource and warehouse day by day back from their scheduled end, taking up to the day's capacity (ICap) each day, before
-- the orders that are not frozen are scheduled.
CREATE PROCEDURE CALRALOR_MatlPlanUpdRcsCapBFrz
    @DocEntry int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;
    DECLARE @Day datetime;
    DECLARE @Bound datetime;
    DECLARE @Seq int;
    DECLARE @Res nvarchar(50);
    DECLARE @Whs nvarchar(8);
    DECLARE @Remain numeric(19,6);
    DECLARE @Cap numeric(19,6);
    DECLARE @Take numeric(19,6);

    SET @Today = CAST(GETDATE() AS date);
    SELECT C.LineNum, C.ItemCode, ISNULL(NULLIF(C.wareHouse, ''), H.Warehouse) AS WhsCode, C.PlannedQty - ISNULL(C.IssuedQty, 0) AS Req,
        ISNULL(C.U_LBSISEnd, H.DueDate) AS FromDay,
        ROW_NUMBER() OVER (ORDER BY ISNULL(C.U_CALRALOROper, 0), C.VisOrder, C.LineNum) AS Seq
    INTO #MpOpBFrz
    FROM WOR1 C JOIN OWOR H ON H.DocEntry = C.DocEntry
    WHERE C.DocEntry = @DocEntry AND C.ItemType = 290 AND (ISNULL(C.U_CALRALORFrz, 'N') = 'Y' OR ISNULL(H.U_CALRALORFrz, 'N') = 'Y');

    SET @Seq = 1;
    WHILE @Seq <= (SELECT COUNT(*) FROM #MpOpBFrz)
    BEGIN
        SET @Res = (SELECT ItemCode FROM #MpOpBFrz WHERE Seq = @Seq);
        SET @Whs = (SELECT WhsCode FROM #MpOpBFrz WHERE Seq = @Seq);
        SET @Remain = (SELECT Req FROM #MpOpBFrz WHERE Seq = @Seq);
        SET @Day = (SELECT FromDay FROM #MpOpBFrz WHERE Seq = @Seq);
        IF @Day IS NULL OR @Day < @Today SET @Day = @Today;
        SET @Bound = @Today;
        WHILE @Remain > 0.000001 AND @Day >= @Bound
        BEGIN
            SET @Cap = ISNULL((SELECT U_ICap FROM [@LBSIRCS] WHERE U_Resource = @Res AND U_WhsCode = @Whs AND U_Date = @Day), 0);
            IF @Cap > 0.000001
            BEGIN
                SET @Take = CASE WHEN @Cap < @Remain THEN @Cap ELSE @Remain END;
                UPDATE [@LBSIRCS] SET U_SCap = U_SCap + @Take, U_ACap = U_ACap - @Take
                WHERE U_Resource = @Res AND U_WhsCode = @Whs AND U_Date = @Day;
                SET @Remain = @Remain - @Take;
            END
            SET @Day = DATEADD(day, -1, @Day);
        END
        SET @Seq = @Seq + 1;
    END
    DROP TABLE #MpOpBFrz;
END
