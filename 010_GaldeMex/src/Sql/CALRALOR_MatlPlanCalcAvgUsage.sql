-- Material planning: the average monthly usage of each recommended item in its warehouse
-- (@LBSIPEGO.U_AvgUsage): the quantity that left the warehouse (warehouse journal OINM) over the last
-- Number of Avg Usage Months, divided by that number of months.
CREATE PROCEDURE CALRALOR_MatlPlanCalcAvgUsage
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Today datetime;
    DECLARE @Months int;
    DECLARE @From datetime;

    SET @Today = CAST(GETDATE() AS date);
    SET @Months = ISNULL((SELECT TOP 1 U_NumMthsAvg FROM [@LBSIPEGP]), 0);
    SET @From = DATEADD(month, -@Months, @Today);

    IF @Months > 0
        UPDATE [@LBSIPEGO] SET U_AvgUsage = ISNULL((SELECT SUM(M.OutQty) FROM OINM M
                                                    WHERE M.ItemCode = [@LBSIPEGO].U_ItemCode AND M.Warehouse = [@LBSIPEGO].U_SupWhs
                                                      AND M.DocDate >= @From AND M.DocDate < @Today), 0) * 1.0 / @Months;
END
