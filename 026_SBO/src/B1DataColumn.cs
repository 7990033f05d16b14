/*
 * Wraps a uid as a property identifier of the TemplateTitle kind.
 */
namespace SBO
{
    public class B1DataColumn : B1PropertyIdentifier
    {
        public B1DataColumn(string uid)
            : base(B1PropertyIdentifierType.TemplateTitle, uid)
        {
        }
    }
}
