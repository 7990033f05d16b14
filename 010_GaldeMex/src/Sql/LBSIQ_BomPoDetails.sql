-- The bill of materials of an item for its purchase orders: first the item itself (Level 0, its
-- tree type: T marks a template bill, bought from an outside service with its components sent
-- along), then every component in bill order, sub-assemblies exploded under their parent, with its
-- Level, its Quantity per unit of its parent and the Outside Svc PO Factor (1 when not set).
CREATE PROCEDURE LBSIQ_BomPoDetails
    @ItemCode nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Lvl int;

    CREATE TABLE #BomPo (Sort nvarchar(254), BomLevel int, ItemCode nvarchar(50), ItemName nvarchar(100), Quantity numeric(19,6), OSPoFactor numeric(19,6), TreeType nvarchar(1));
    INSERT INTO #BomPo (Sort, BomLevel, ItemCode, ItemName, Quantity, OSPoFactor, TreeType)
    SELECT '0000', 0, OITM.ItemCode, OITM.ItemName, 1, 1, ISNULL((SELECT TreeType FROM OITT WHERE OITT.Code = OITM.ItemCode), 'N')
    FROM OITM
    WHERE OITM.ItemCode = @ItemCode;

    SET @Lvl = 0;
    WHILE EXISTS (SELECT 1 FROM #BomPo WHERE BomLevel = @Lvl) AND @Lvl < 20
    BEGIN
        INSERT INTO #BomPo (Sort, BomLevel, ItemCode, ItemName, Quantity, OSPoFactor, TreeType)
        SELECT P.Sort + '.' + RIGHT('0000' + CAST(B.VisOrder AS nvarchar(10)), 4), @Lvl + 1, B.Code, I.ItemName,
            B.Quantity * 1.0 / ISNULL(NULLIF(T.Qauntity, 0), 1), ISNULL(NULLIF(B.U_LBSIOSPoFactor, 0), 1),
            ISNULL((SELECT C.TreeType FROM OITT C WHERE C.Code = B.Code), 'N')
        FROM #BomPo P JOIN OITT T ON T.Code = P.ItemCode JOIN ITT1 B ON B.Father = P.ItemCode LEFT JOIN OITM I ON I.ItemCode = B.Code
        WHERE P.BomLevel = @Lvl AND ISNULL(B.Type, 4) = 4;
        SET @Lvl = @Lvl + 1;
    END

    SELECT ItemCode, ItemName, BomLevel AS 'Level', Quantity, OSPoFactor, TreeType
    FROM #BomPo
    ORDER BY Sort;
    DROP TABLE #BomPo;
END
