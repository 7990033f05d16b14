/*
 * Returns every service call origin row unfiltered, with no placeholder added when the table has
 * none.
 */
using System.Collections.Generic;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    public class ServiceCallOriginRandomRepository : Interface.IRandomRepository<ServiceCallOrigin>
    {
        public List<ServiceCallOrigin> GetRange()
        {
            return DatabaseAccessController.Instance.ObjectGenerator<ServiceCallOrigin>().GetRecords();
        }
    }
}
