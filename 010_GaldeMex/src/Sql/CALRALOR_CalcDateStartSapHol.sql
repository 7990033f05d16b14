-- Working-day calendar: the date that lies @Days working days before @EndDate. Days off are the
-- weekend window of the company's holiday calendar (OADM.HldCode in OHLD, unless it ignores the
-- window: weekday numbers WndFrm to WndTo, wrapping past the end of the week when WndFrm > WndTo)
-- and the holiday ranges of that calendar (HLD1). @EndDate itself is not counted.
CREATE PROCEDURE CALRALOR_CalcDateStartSapHol
    @EndDate datetime,
    @Days int,
    @StartDate datetime OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @HldCode nvarchar(20);
    DECLARE @WndFrm int;
    DECLARE @WndTo int;
    DECLARE @WeekDay int;
    DECLARE @Count int;
    DECLARE @Guard int;

    SET @HldCode = (SELECT TOP 1 HldCode FROM OADM);
    SET @WndFrm = (SELECT TOP 1 WndFrm FROM OHLD WHERE HldCode = @HldCode AND ISNULL(ignrWnd, 'N') = 'N');
    SET @WndTo = (SELECT TOP 1 WndTo FROM OHLD WHERE HldCode = @HldCode AND ISNULL(ignrWnd, 'N') = 'N');
    SET @StartDate = @EndDate;
    SET @Count = @Days;
    SET @Guard = 0;
    WHILE @Count > 0 AND @Guard < 3660
    BEGIN
        SET @StartDate = DATEADD(day, -1, @StartDate);
        SET @WeekDay = DATEPART(weekday, @StartDate);
        IF NOT ((@WndFrm IS NOT NULL AND ((@WndFrm <= @WndTo AND @WeekDay BETWEEN @WndFrm AND @WndTo)
                                         OR (@WndFrm > @WndTo AND (@WeekDay >= @WndFrm OR @WeekDay <= @WndTo))))
                OR EXISTS (SELECT 1 FROM HLD1 WHERE HldCode = @HldCode AND @StartDate BETWEEN StrDate AND EndDate))
            SET @Count = @Count - 1;
        SET @Guard = @Guard + 1;
    END
END
