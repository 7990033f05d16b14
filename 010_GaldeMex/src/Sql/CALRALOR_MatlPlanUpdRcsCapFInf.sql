-- Resource scheduling of one production order, forward with infinite capacity: as the finite forward
-- schedule, but each day a line takes up to the resource's whole capacity (ICap) whatever is booked
-- already, so resources may be overloaded. The load is booked all the same (SCap up, ACap down).
CREATE PROCEDURE CALRALOR_MatlPlanUpdRcsCapFInf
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
    SET @Day = (SELECT CASE WHEN StartDate > @Today THEN StartDate ELSE @Today END FROM OWOR WHERE DocEntry = @DocEntry);
    SET @Bound = ISNULL((SELECT MAX(U_Date) FROM [@LBSIRCS]), @Day);
    SELECT C.LineNum, C.ItemCode, ISNULL(NULLIF(C.wareHouse, ''), H.Warehouse) AS WhsCode, C.PlannedQty - ISNULL(C.IssuedQty, 0) AS Req,
        ROW_NUMBER() OVER (ORDER BY ISNULL(C.U_CALRALOROper, 0), C.VisOrder, C.LineNum) AS Seq
    INTO #MpOpFInf
    FROM WOR1 C JOIN OWOR H ON H.DocEntry = C.DocEntry
    WHERE C.DocEntry = @DocEntry AND C.ItemType = 290 AND ISNULL(C.U_CALRALORFrz, 'N') <> 'Y';

    SET @Seq = 1;
    WHILE @Seq <= (SELECT COUNT(*) FROM #MpOpFInf)
    BEGIN
        SET @Line = (SELECT LineNum FROM #MpOpFInf WHERE Seq = @Seq);
        SET @Res = (SELECT ItemCode FROM #MpOpFInf WHERE Seq = @Seq);
        SET @Whs = (SELECT WhsCode FROM #MpOpFInf WHERE Seq = @Seq);
        SET @Remain = (SELECT Req FROM #MpOpFInf WHERE Seq = @Seq);
        SET @First = NULL;
        SET @Last = @Day;
        WHILE @Remain > 0.000001 AND @Day <= @Bound
        BEGIN
            SET @Cap = ISNULL((SELECT U_ICap FROM [@LBSIRCS] WHERE U_Resource = @Res AND U_WhsCode = @Whs AND U_Date = @Day), 0);
            IF @Cap > 0.000001
            BEGIN
                SET @Take = CASE WHEN @Cap < @Remain THEN @Cap ELSE @Remain END;
                UPDATE [@LBSIRCS] SET U_SCap = U_SCap + @Take, U_ACap = U_ACap - @Take
                WHERE U_Resource = @Res AND U_WhsCode = @Whs AND U_Date = @Day;
                IF @First IS NULL SET @First = @Day;
                SET @Last = @Day;
                SET @Remain = @Remain - @Take;
            END
            IF @Remain > 0.000001 SET @Day = DATEADD(day, 1, @Day);
        END
        UPDATE WOR1 SET U_LBSISStart = ISNULL(@First, @Last), U_LBSISEnd = @Last WHERE DocEntry = @DocEntry AND LineNum = @Line;
        SET @Seq = @Seq + 1;
    END

    UPDATE OWOR SET U_LBSISStart = (SELECT MIN(C.U_LBSISStart) FROM WOR1 C WHERE C.DocEntry = OWOR.DocEntry AND C.ItemType = 290)
    WHERE DocEntry = @DocEntry;
    DROP TABLE #MpOpFInf;
END
