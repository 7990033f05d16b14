/*
 * Declares a class that has no members.
 */
namespace DemoDataCreator.Model
{
    public class FakeGoodsReceipt
    {

    }
}
