/*
 * Server releases a provider can report; UNKNOWN is zero, the others count up.
 */
namespace SBO.DataAccess
{
    public enum DatabaseVersion
    {
        UNKNOWN = 0,
        MSSQL2005,
        MSSQL2008,
        MSSQL2012,
        MSSQL2014,
        MSSQL2016
    }
}
