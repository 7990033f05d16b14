-- Material planning run: rebuilds the demands, supplies, pegging (@LBSIPEGR), order recommendations
-- (@LBSIPEGO) and, when the parameters ask for them, the projected availability (@LBSIMATLPA) and the
-- material availability of the production orders. Items are planned level by level from the top of
-- the bills of materials down, so the planned orders of a level add their components' demands to a
-- level below before that level is pegged.
CREATE PROCEDURE CALRALOR_MatlPlanGeneration2
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Lvl int;
    DECLARE @MaxLvl int;
    DECLARE @ProjAvail nvarchar(1);
    DECLARE @CompAvail nvarchar(1);

    SET @ProjAvail = ISNULL((SELECT TOP 1 U_ProjAvail FROM [@LBSIPEGP]), 'N');
    SET @CompAvail = ISNULL((SELECT TOP 1 U_ProdCompAvail FROM [@LBSIPEGP]), 'Y');

    DELETE FROM [@LBSIPEGR];
    DELETE FROM [@LBSIPEGO];
    DELETE FROM [@LBSIMATLPA];

    CREATE TABLE #MpItem (ItemCode nvarchar(50), Lvl int);
    EXEC CALRALOR_MatlPlanCreateSupDem;

    SET @MaxLvl = (SELECT ISNULL(MAX(Lvl), 0) FROM #MpItem);
    SET @Lvl = 0;
    WHILE @Lvl <= @MaxLvl
    BEGIN
        EXEC CALRALOR_MatlPlanPegging @Lvl;
        EXEC CALRALOR_MatlPlanCreatePlannedSupDem @Lvl;
        SET @Lvl = @Lvl + 1;
    END

    EXEC CALRALOR_MatlPlanExcessSupDem;
    EXEC CALRALOR_MatlPlanUpdPegMsgs;
    EXEC CALRALOR_MatlPlanCalcAvgUsage;
    IF @ProjAvail = 'Y'
        EXEC CALRALOR_MatlPlanCreateProjAvail;
    IF @CompAvail = 'Y'
        EXEC CALRALOR_MatlPlanComponentsAvailability;

    DROP TABLE #MpItem;
END
