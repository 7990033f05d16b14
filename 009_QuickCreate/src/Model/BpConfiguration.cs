/*
 * Immutable set of business partner quick-create settings: the feature switch, whether both
 * bill-to and ship-to addresses are created, whether federal tax IDs are checked for duplicates,
 * and how many fields go in each column.
 */
namespace QuickCreate.Model
{
    public class BpConfiguration
    {
        public bool Use { get; private set; }
        public bool CreateBothBillToAndShipToAddress { get; private set; }
        public bool CheckFederalTaxIdDuplicates { get; private set; }
        public int NumberOfFieldsPerColumn { get; private set; }

        public BpConfiguration(bool use, bool createBothBillToAndShipToAddress, bool checkFederalTaxIdDuplicates, int numberOfFieldsPerColumn)
        {
            Use = use;
            CreateBothBillToAndShipToAddress = createBothBillToAndShipToAddress;
            CheckFederalTaxIdDuplicates = checkFederalTaxIdDuplicates;
            NumberOfFieldsPerColumn = numberOfFieldsPerColumn;
        }
    }
}
