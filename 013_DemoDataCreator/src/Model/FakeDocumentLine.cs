/*
 * One line of a FakeDocument: the item, quantity, unit price and an optional tax code.
 */
namespace DemoDataCreator.Model
{
    public class FakeDocumentLine
    {
        public Item Item { get; set; }
        public double Quantity { get; set; }
        public double Price { get; set; }
        public string TaxCode { get; set; }
    }
}
