/*
 * Wraps a uid as a class identifier of the TemplateTitle kind.
 */
namespace SBO
{
    public class B1Data : B1ClassIdentifier
    {
        public B1Data(string uid)
            : base(B1ClassIdentifierType.TemplateTitle, uid)
        {
        }
    }
}
