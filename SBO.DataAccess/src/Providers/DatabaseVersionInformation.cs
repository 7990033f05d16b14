/*
 * Immutable holder for a DatabaseVersion, set only through the constructor.
 */
namespace SBO.DataAccess
{
    public class DatabaseVersionInformation
    {
        public DatabaseVersionInformation(DatabaseVersion version)
        {
            Version = version;
        }

        public DatabaseVersion Version { get; private set; }
    }
}
