-- Resource scheduling: rebuilds the resource capacity records (@LBSIRCS) from today on, one per
-- resource, warehouse and day from the resources' internal daily capacities (RSC4, capacity type I):
-- the capacity (ICap), nothing scheduled yet (SCap) and all of it available (ACap), with the day's
-- name (DayCode).
CREATE PROCEDURE CALRALOR_MatlPlanCreateResourceCapacityRec
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;

    SET @Today = CAST(GETDATE() AS date);
    DELETE FROM [@LBSIRCS];

    INSERT INTO [@LBSIRCS] (Code, Name, U_Resource, U_WhsCode, U_Date, U_ICap, U_SCap, U_DayCode, U_ACap)
    SELECT RIGHT('00000000' + CAST(ROW_NUMBER() OVER (ORDER BY C.ResCode, C.WhsCode, C.Date) AS nvarchar(8)), 8),
        RIGHT('00000000' + CAST(ROW_NUMBER() OVER (ORDER BY C.ResCode, C.WhsCode, C.Date) AS nvarchar(8)), 8),
        C.ResCode, C.WhsCode, C.Date, SUM(C.Capacity), 0,
        CASE DATEPART(weekday, C.Date) WHEN 1 THEN 'Sun' WHEN 2 THEN 'Mon' WHEN 3 THEN 'Tue' WHEN 4 THEN 'Wed' WHEN 5 THEN 'Thu' WHEN 6 THEN 'Fri' ELSE 'Sat' END,
        SUM(C.Capacity)
    FROM RSC4 C JOIN ORSC R ON R.VisResCode = C.ResCode
    WHERE C.CapType = 'I' AND C.Date >= @Today
    GROUP BY C.ResCode, C.WhsCode, C.Date;
END
