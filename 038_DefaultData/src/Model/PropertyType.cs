/*
 * Enumerates two property kinds, pinned to the values 1 and 2.
 */
namespace DefaultData.Model {
    public enum PropertyType {
        BusinessPartner = 1,
        Item = 2
    }
}
