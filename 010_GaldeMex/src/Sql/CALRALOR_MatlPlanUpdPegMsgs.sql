-- Material planning: the action messages of the pegged rows (@LBSIPEGR) whose supply is a document.
-- A supply due after its demand by more than the expedite days (PO Expedite Days for purchases,
-- Prod Expedite Days for production) is to be expedited; one due before its demand by more than the
-- delay days (PO / Prod Delay Days) can be delayed. When the parameters ask for them: a supply in
-- another warehouse than its demand, and a supply smaller than the item's economic order quantity
-- or minimum order quantity. With Create Mult Msgs per Supply off, a supply's rows after its first
-- keep the message of a timing problem only.
CREATE PROCEDURE CALRALOR_MatlPlanUpdPegMsgs
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @POExp int;
    DECLARE @PODel int;
    DECLARE @ProdExp int;
    DECLARE @ProdDel int;
    DECLARE @MsgDifWhs nvarchar(1);
    DECLARE @MsgEOQ nvarchar(1);
    DECLARE @MsgOMin nvarchar(1);
    DECLARE @MsgMult nvarchar(1);

    SET @POExp = ISNULL((SELECT TOP 1 U_POExpediteDays FROM [@LBSIPEGP]), 0);
    SET @PODel = ISNULL((SELECT TOP 1 U_PODelayDays FROM [@LBSIPEGP]), 0);
    SET @ProdExp = ISNULL((SELECT TOP 1 U_ProdExpediteDays FROM [@LBSIPEGP]), 0);
    SET @ProdDel = ISNULL((SELECT TOP 1 U_ProdDelayDays FROM [@LBSIPEGP]), 0);
    SET @MsgDifWhs = ISNULL((SELECT TOP 1 U_MsgDifWhs FROM [@LBSIPEGP]), 'Y');
    SET @MsgEOQ = ISNULL((SELECT TOP 1 U_MsgEOQ FROM [@LBSIPEGP]), 'Y');
    SET @MsgOMin = ISNULL((SELECT TOP 1 U_MsgOMIN FROM [@LBSIPEGP]), 'Y');
    SET @MsgMult = ISNULL((SELECT TOP 1 U_MsgMultSup FROM [@LBSIPEGP]), 'Y');

    IF @MsgEOQ = 'Y'
        UPDATE [@LBSIPEGR] SET U_PegMsg = 'Supply Qty < EOQ', U_PegCode = 'EOQ'
        WHERE U_DemType IS NOT NULL AND U_SupDocNum IS NOT NULL AND U_SupType IN ('PO', 'POREQ', 'PRDORD')
          AND EXISTS (SELECT 1 FROM [@LBSIPEGS] S JOIN OITM I ON I.ItemCode = S.U_ItemCode
                      WHERE S.U_SupType = [@LBSIPEGR].U_SupType AND S.U_SupDocEntry = [@LBSIPEGR].U_SupDocEntry
                        AND S.U_SupLineNum = [@LBSIPEGR].U_SupLineNum AND S.U_SupQtyDue < ISNULL(I.U_LBSIEOQ, 0));

    IF @MsgOMin = 'Y'
        UPDATE [@LBSIPEGR] SET U_PegMsg = 'Supply Qty < Order Minimum', U_PegCode = 'OMIN'
        WHERE U_DemType IS NOT NULL AND U_SupDocNum IS NOT NULL AND U_SupType IN ('PO', 'POREQ')
          AND EXISTS (SELECT 1 FROM [@LBSIPEGS] S JOIN OITM I ON I.ItemCode = S.U_ItemCode
                      WHERE S.U_SupType = [@LBSIPEGR].U_SupType AND S.U_SupDocEntry = [@LBSIPEGR].U_SupDocEntry
                        AND S.U_SupLineNum = [@LBSIPEGR].U_SupLineNum AND S.U_SupQtyDue < ISNULL(I.MinOrdrQty, 0));

    IF @MsgDifWhs = 'Y'
        UPDATE [@LBSIPEGR] SET U_PegMsg = 'Supply Whse <> Demand Whse', U_PegCode = 'WHS'
        WHERE U_DemType IS NOT NULL AND U_SupType IS NOT NULL AND U_SupType <> 'INV'
          AND ISNULL(U_DemWhsCode, '') <> '' AND ISNULL(U_SupWhsCode, '') <> ISNULL(U_DemWhsCode, '');

    UPDATE [@LBSIPEGR] SET U_PegMsg = 'Expedite', U_PegCode = 'EXP'
    WHERE U_DemType IS NOT NULL AND U_SupDocNum IS NOT NULL
      AND DATEDIFF(day, U_DemDue, U_SupDue) > CASE WHEN U_SupType IN ('PRDORD', 'PRDBOM') THEN @ProdExp ELSE @POExp END;

    UPDATE [@LBSIPEGR] SET U_PegMsg = 'Delay', U_PegCode = 'DEL'
    WHERE U_DemType IS NOT NULL AND U_SupDocNum IS NOT NULL
      AND DATEDIFF(day, U_SupDue, U_DemDue) > CASE WHEN U_SupType IN ('PRDORD', 'PRDBOM') THEN @ProdDel ELSE @PODel END;

    IF @MsgMult <> 'Y'
        UPDATE [@LBSIPEGR] SET U_PegMsg = NULL, U_PegCode = NULL
        WHERE U_DemType IS NOT NULL AND U_SupDocNum IS NOT NULL AND U_PegCode IN ('EOQ', 'OMIN', 'WHS')
          AND EXISTS (SELECT 1 FROM [@LBSIPEGR] R WHERE R.U_SupType = [@LBSIPEGR].U_SupType AND R.U_SupDocEntry = [@LBSIPEGR].U_SupDocEntry
                        AND R.U_SupLineNum = [@LBSIPEGR].U_SupLineNum AND R.U_DemType IS NOT NULL AND R.Code < [@LBSIPEGR].Code);
END
