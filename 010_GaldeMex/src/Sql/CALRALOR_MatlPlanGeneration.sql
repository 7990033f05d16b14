-- Material planning: the run the Planning Generation window starts. It runs the parameters' Pre
-- Generation Script, the planning (CALRALOR_MatlPlanGeneration2), then the Post Generation Script;
-- with Run Sched with Planning set to B (before) or A (after) it also reschedules the production
-- orders on the resources (CALRALOR_MatlPlanUpdateResourceCapacity).
CREATE PROCEDURE CALRALOR_MatlPlanGeneration
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @RunSch nvarchar(1);
    DECLARE @PreScript nvarchar(254);
    DECLARE @PostScript nvarchar(254);

    SET @RunSch = ISNULL((SELECT TOP 1 U_RunSch FROM [@LBSIPEGP]), 'N');
    SET @PreScript = ISNULL((SELECT TOP 1 U_GenPreScript FROM [@LBSIPEGP]), '');
    SET @PostScript = ISNULL((SELECT TOP 1 U_GenPostScript FROM [@LBSIPEGP]), '');

    IF @PreScript <> ''
        EXEC (@PreScript);
    IF @RunSch = 'B'
        EXEC CALRALOR_MatlPlanUpdateResourceCapacity;
    EXEC CALRALOR_MatlPlanGeneration2;
    IF @RunSch = 'A'
        EXEC CALRALOR_MatlPlanUpdateResourceCapacity;
    IF @PostScript <> ''
        EXEC (@PostScript);
END
