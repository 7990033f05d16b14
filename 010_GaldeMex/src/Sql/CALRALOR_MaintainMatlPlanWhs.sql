-- Planning warehouses (@LBSIPEGW): 'Add' a warehouse with its priority under the code given (the
-- next free code when it is empty or taken), 'Update' the warehouse and priority of a code, 'Delete'
-- a code. Codes are eight digits, as the Planning Generation window pads them.
CREATE PROCEDURE CALRALOR_MaintainMatlPlanWhs
    @WhsCode nvarchar(8),
    @WhsPri int,
    @Action nvarchar(10),
    @Code nvarchar(8)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Num int;
    DECLARE @NewCode nvarchar(8);

    IF @Action = 'Add'
    BEGIN
        SET @Num = CASE WHEN ISNUMERIC(@Code) = 1 THEN CAST(@Code AS int) ELSE 0 END;
        IF @Num <= 0 OR EXISTS (SELECT 1 FROM [@LBSIPEGW] WHERE Code = RIGHT('00000000' + CAST(@Num AS nvarchar(8)), 8))
            SET @Num = (SELECT ISNULL(MAX(CASE WHEN ISNUMERIC(Code) = 1 THEN CAST(Code AS int) ELSE 0 END), 0) + 1 FROM [@LBSIPEGW]);
        SET @NewCode = RIGHT('00000000' + CAST(@Num AS nvarchar(8)), 8);
        INSERT INTO [@LBSIPEGW] (Code, Name, U_WhsCode, U_WhsPri) VALUES (@NewCode, @NewCode, @WhsCode, @WhsPri);
    END
    IF @Action = 'Update'
        UPDATE [@LBSIPEGW] SET U_WhsCode = @WhsCode, U_WhsPri = @WhsPri WHERE Code = @Code;
    IF @Action = 'Delete'
        DELETE FROM [@LBSIPEGW] WHERE Code = @Code;
END
