namespace QuickCreate.Model.CompanyHouse
{
    /// <summary>
    /// The Companies House data set a search runs in; written as is into the request's DataSet
    /// element.
    /// </summary>
    public enum GovTalkDataSet
    {
        LIVE
    }
}
