-- Working-day calendar: the date that lies @Days working days after @StartDate, skipping the weekend
-- window and the holidays of the company's holiday calendar as CALRALOR_CalcDateStartSapHol does.
-- @StartDate itself is not counted.
CREATE PROCEDURE CALRALOR_CalcNextDateSapHol
    @StartDate datetime,
    @Days int,
    @NextDate datetime OUTPUT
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
    SET @NextDate = @StartDate;
    SET @Count = @Days;
    SET @Guard = 0;
    WHILE @Count > 0 AND @Guard < 3660
    BEGIN
        SET @NextDate = DATEADD(day, 1, @NextDate);
        SET @WeekDay = DATEPART(weekday, @NextDate);
        IF NOT ((@WndFrm IS NOT NULL AND ((@WndFrm <= @WndTo AND @WeekDay BETWEEN @WndFrm AND @WndTo)
                                         OR (@WndFrm > @WndTo AND (@WeekDay >= @WndFrm OR @WeekDay <= @WndTo))))
                OR EXISTS (SELECT 1 FROM HLD1 WHERE HldCode = @HldCode AND @NextDate BETWEEN StrDate AND EndDate))
            SET @Count = @Count - 1;
        SET @Guard = @Guard + 1;
    END
END
