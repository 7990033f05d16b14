/*
 * Returns every service call status row unfiltered, with no placeholder added when the table has
 * none.
 */
using System.Collections.Generic;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    public class ServiceCallStatusRandomRepository : Interface.IRandomRepository<ServiceCallStatus>
    {
        public List<ServiceCallStatus> GetRange()
        {
            return DatabaseAccessController.Instance.ObjectGenerator<ServiceCallStatus>().GetRecords();
        }
    }
}
