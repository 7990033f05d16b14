-- Material planning: one order recommendation (@LBSIPEGO) for a planned supply, as the Order
-- Recommendations window lists and turns into documents: the vendor (item warehouse Default Vendor,
-- else the item's preferred vendor) for purchases, the minimum order quantity and order multiple
-- the quantity was rounded to (flagged as used when set), and the warehouse a transfer comes from.
-- Codes are eight digits, as the window pads them.
CREATE PROCEDURE CALRALOR_MatlPlanCreateOrdRec
    @ItemCode nvarchar(50),
    @WhsCode nvarchar(8),
    @SupType nvarchar(10),
    @Qty numeric(19,6),
    @DueDate datetime,
    @OrderByDate datetime,
    @SourceWhs nvarchar(8) = ''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Next int;
    DECLARE @Min numeric(19,6);
    DECLARE @Mult numeric(19,6);

    SET @Next = (SELECT ISNULL(MAX(CAST(Code AS int)), 0) + 1 FROM [@LBSIPEGO]);
    SET @Min = ISNULL((SELECT TOP 1 NULLIF(U_CALRALORMinOrdrQty, 0) FROM OITW WHERE ItemCode = @ItemCode AND WhsCode = @WhsCode),
                      ISNULL((SELECT MinOrdrQty FROM OITM WHERE ItemCode = @ItemCode), 0));
    SET @Mult = ISNULL((SELECT TOP 1 NULLIF(U_CALRALOROrdrMulti, 0) FROM OITW WHERE ItemCode = @ItemCode AND WhsCode = @WhsCode),
                       ISNULL((SELECT OrdrMulti FROM OITM WHERE ItemCode = @ItemCode), 0));

    INSERT INTO [@LBSIPEGO] (Code, Name, U_SupType, U_SupWhs, U_CardCode, U_ItemCode, U_QtyReq, U_DueDate, U_OrderByDate, U_OrdrMulti, U_UseMinOrdQty,
        U_MinOrdrQty, U_AvgUsage, U_UsePrefSup, U_SourceWhs, U_UseOrdrMulti)
    SELECT RIGHT('00000000' + CAST(@Next AS nvarchar(8)), 8), RIGHT('00000000' + CAST(@Next AS nvarchar(8)), 8), @SupType, @WhsCode,
        CASE WHEN @SupType IN ('PO', 'PQT', 'POREQ')
             THEN ISNULL((SELECT TOP 1 NULLIF(W.U_CALRALORDefVend, '') FROM OITW W WHERE W.ItemCode = @ItemCode AND W.WhsCode = @WhsCode), OITM.CardCode)
             ELSE NULL END,
        @ItemCode, @Qty, @DueDate, @OrderByDate, @Mult, CASE WHEN @Min > 0 THEN 'Y' ELSE 'N' END,
        @Min, 0, 'N', NULLIF(@SourceWhs, ''), CASE WHEN @Mult > 0 THEN 'Y' ELSE 'N' END
    FROM OITM
    WHERE OITM.ItemCode = @ItemCode;
END
