/*
 * Data levels 1 to 3 are stored as 0 to 2, one less than the number in each name.
 */
namespace alsaNia.Shared.Model
{
    public enum DataLevels
    {
        DataLevel1 = 0,
        DataLevel2 = 1,
        DataLevel3 = 2
    }
}
