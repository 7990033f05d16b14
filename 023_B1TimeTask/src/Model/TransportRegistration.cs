/*
 * Transport options numbered 1 to 3; 0 has no name.
 */
using SBO.DI;

namespace B1TimeTask.Model
{
    public enum TransportRegistration
    {
        No = 1,
        Yes,
        YesAndIncludeInBilling
    }
}
