/*
 * Contract for generated objects that can store themselves in SAP.
 */
namespace DemoDataCreator.Interface
{
    public interface IFakeBusinessObject
    {
        void SaveToSap();
    }
}
