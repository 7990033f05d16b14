using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    /// <summary>
    /// Repository for service call types.
    /// </summary>
    public class ServiceCallTypeRandomRepository : Interface.IRandomRepository<ServiceCallType>
    {
    }
}
