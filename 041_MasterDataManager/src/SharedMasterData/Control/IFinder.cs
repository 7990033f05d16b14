/*
 * Builds an SQL query string from a caller-supplied where condition.
 */
namespace MasterDataManager.SharedMasterData.Control
{
    interface IFinder
    {
        string GetSql(string whereCondition);
    }
}
