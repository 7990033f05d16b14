namespace LetterMerge.Model
{
    /// <summary>
    /// A saved business partner selection (a row of @BOY_20_SKA): the criteria chosen on the
    /// selection form and the SQL built from them (TemplateSql).
    /// </summary>
    public class BusinessPartnerSelection
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string AndOr { get; set; }
        public string BusinessPartnerGroup { get; set; }
        public string BusinessPartnerType { get; set; }
        public string Country { get; set; }
        public string IgnoreProperties { get; set; }
        public string Project { get; set; }
        public string Properties { get; set; }
        public string SalesEmployee { get; set; }
        public string SimpleAdvanced { get; set; }
        public string SqlBox { get; set; }
        public string TemplateSql { get; set; }
    }
}
