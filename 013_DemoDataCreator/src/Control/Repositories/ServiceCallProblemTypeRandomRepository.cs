/*
 * Returns every service call problem type row unfiltered, with no placeholder added when the table
 * has none.
 */
using System.Collections.Generic;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    public class ServiceCallProblemTypeRandomRepository : Interface.IRandomRepository<ServiceCallProblemType>
    {
        public List<ServiceCallProblemType> GetRange()
        {
            return DatabaseAccessController.Instance.ObjectGenerator<ServiceCallProblemType>().GetRecords();
        }
    }
}
