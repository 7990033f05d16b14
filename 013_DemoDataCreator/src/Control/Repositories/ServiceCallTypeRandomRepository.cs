/*
 * Returns every service call type row unfiltered, with no placeholder added when the table has
 * none.
 */
using System.Collections.Generic;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    public class ServiceCallTypeRandomRepository : Interface.IRandomRepository<ServiceCallType>
    {
        public List<ServiceCallType> GetRange()
        {
            return DatabaseAccessController.Instance.ObjectGenerator<ServiceCallType>().GetRecords();
        }
    }
}
