/*
 * Returns every item-warehouse row that is neither frozen nor locked. ItemsRandomRepository takes
 * an item's posting warehouse from this list.
 */
using System.Collections.Generic;
using System.Linq;
using DemoDataCreator.Interface;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    public class ItemsWarehouseRepository : IRandomRepository<ItemsWarehouse>
    {
        public List<ItemsWarehouse> GetRange()
        {
            return DatabaseAccessController.Instance.ObjectGenerator<ItemsWarehouse>().Where(x => x.Freezed == false && x.Locked == false).ToList();
        }
    }
}
