namespace SBO
{
    /// <summary>
    /// Tells the recordset layer whether and how to prepare a statement before it runs. Only a
    /// HANA connection acts on it: B1Recordset translates T-SQL when given AllowAll, B1DataTable
    /// when given ApplyQueryParsing, B1RecordsetCommand treats OnlyHana as already HANA. Every
    /// other name is accepted and leaves the statement as written. The names are the union of
    /// those the parts use; no switch needs two of them to share a value, so each has its own.
    /// default(QueryParsingOptions) is None.
    /// </summary>
    public enum QueryParsingOptions
    {
        None = 0,
        Active = 1,
        AddSpecialSboKeywordCasting = 2,
        AllowAll = 3,
        AlreadyParsedDontParseToUpperCase = 4,
        ApplyQueryParsing = 5,
        AtMostOneBlockPerQuery = 6,
        AvailableTables = 7,
        Batch = 8,
        BlockUdf = 9,
        ChecksForQueryRebuilding = 10,
        Default = 11,
        DefaultOptions = 12,
        DisableAll = 13,
        DoNotChange = 14,
        DoNotModify = 15,
        DoNotParse = 16,
        DoParse = 17,
        DoesNotMatter = 18,
        DontCheckForEmptyResult = 19,
        DontParse = 20,
        DontTryToParseQuery = 21,
        EscapeVars = 22,
        GeneralCommand = 23,
        Hana = 24,
        HandleMSSQL2016Code = 25,
        Headers = 26,
        IncludeNonSelectStatements = 27,
        IsPreparedQuery = 28,
        KeepQuery = 29,
        KeepRowOutputLimit = 30,
        MsSql2008ToHana = 31,
        NativeSqlQueryOptions = 32,
        NoCheck = 33,
        NoChecks = 34,
        NoFormaters = 35,
        NoParsing = 36,
        NoReadOnlyModify = 37,
        NoneTSQL = 38,
        NotParsed = 39,
        Nothing = 40,
        Off = 41,
        OnlyAllowedStatements = 42,
        OnlyHana = 43,
        ParseDynamicSyntax = 44,
        ParseParameters = 45,
        ParseQuery = 46,
        PassThroughQuery = 47,
        PrameterizeQuery = 48,
        PreventTransactionTable = 49,
        ReplaceDbNull = 50,
        ReplaceDefaultVariables = 51,
        ReplaceVariables = 52,
        SkipParsing = 53,
        SkipQueryParsing = 54,
        SkipTranslation = 55,
        Smart = 56,
        SqlServer = 57,
        StartWithValueZero = 58,
        UseAnyDateFormatForStringConversion = 59,
        UseColumnNamesAsDictionaryKeys = 60,
        UseUserAccessRight = 61,
        ValueZero = 62,
        AllowReplaceMultiply = 63
    }
}
