/*
 * Grid row pairing a numeric zip code with its city and a selection flag, mapped to three data
 * table columns. The class is visible only inside this assembly.
 */
using SBO;

namespace QuickCreate.Model.Nnm
{
    [B1Data("BOY_ZIPDT1")]
    internal class NnmZipcodeObject : IB1Object
    {
        [B1DataColumn("BOY_ZIPDT1_B")]
        public int Zipcode { get; set; }

        [B1DataColumn("BOY_ZIPDT1_C")]
        public string City { get; set; }

        [B1DataColumn("BOY_ZIPDT1_A")]
        public bool IsChoosen { get; set; }

        public NnmZipcodeObject(int zipcode, string city, bool isChoosen)
        {
            Zipcode = zipcode;
            City = city;
            IsChoosen = isChoosen;
        }

        public NnmZipcodeObject()
        {

        }
    }
}
