/*
 * Returns every warehouse row unfiltered, with no placeholder added when the table has none.
 */
using System.Collections.Generic;
using DemoDataCreator.Interface;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    public class WarehouseRandomRepository : IRandomRepository<Warehouse>
    {
        public List<Warehouse> GetRange()
        {
            return DatabaseAccessController.Instance.ObjectGenerator<Warehouse>().GetRecords();
        }
    }
}
