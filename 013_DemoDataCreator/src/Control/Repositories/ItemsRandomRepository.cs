using System;
using System.Collections.Generic;
using System.Linq;
using DemoDataCreator.Interface;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    public class ItemsRandomRepository : IRandomRepository<Item>
    {
        public List<Item> GetRange()
        {
            var dataLayer = DatabaseAccessController.Instance;
            var items = dataLayer.ObjectGenerator<Item>().Where(x => x.SellItem && (x.ManBtchNum == false) && (x.ManSerNum == false) && x.Frozen == false && x.Valid == true && x.ItemType == "I").ToList();
            var warehouses = dataLayer.ObjectGenerator<Warehouse>().GetRecords();


            items = items.Where(x => (x.ValidFrom == DateTime.MinValue || x.ValidFrom <= DateTime.Now) && (x.ValidTo == DateTime.MinValue || x.ValidTo > DateTime.Now)).ToList();

            var failedItems = new List<Item>();

            var warehouseRepo = new ItemsWarehouseRepository();
            var itemsWarehouses = warehouseRepo.GetRange();
            foreach (var item in items)
            {
                // Other items skip this check, so WarehouseToUseForPostings stays unset and the
                // document line gets no explicit warehouse.
                if (item.PurchaseItem && item.InventoryItem)
                {
                    // When several rows match, the first one in the repository's order is used.
                    var whse = itemsWarehouses.FirstOrDefault(x => x.ItemCode == item.ItemCode);
                    if (whse != null)
                    {
                        item.WarehouseToUseForPostings = whse.WarehouseCode;
                    }
                    else
                    {
                        failedItems.Add(item);
                    }
                }

            }

            var validItems = new List<Item>();
            foreach (var item in items)
            {

                var whsForItem = warehouses.FirstOrDefault(x => x.WhsCode == item.DefaultWarehouse);
                // An item is also kept when its default warehouse is not found among the
                // warehouses.
                if (whsForItem == null || whsForItem.BinLocationActive == false)
                {
                    if (!failedItems.Contains(item))
                    {
                        validItems.Add(item);
                    }
                }
            }
            return validItems;
        }
    }
}
