/*
 * Same 1 to 3 numbering as TransportRegistration; 0 unnamed.
 */
using SBO.DI;

namespace B1TimeTask.Model
{
    public enum TransportTimeRegistration
    {
        No = 1,
        Yes,
        YesAndIncludeInBilling
    }
}
