/*
 * Creates a production order for one item and releases it. When CloseProductionOrder is set, it
 * also posts a receipt from production against the order and closes it. Each failing step throws
 * with the DI error, so a later step runs only after the earlier ones have succeeded.
 */
using System;
using System.Text;
using DemoDataCreator.Interface;
using SAPbobsCOM;
using SBO.DI;

namespace DemoDataCreator.Model
{
    public class FakeProductionOrder : IFakeBusinessObject
    {
        public string ItemCode;
        public double Quantity;
        public DateTime OrderDate;
        public bool CloseProductionOrder;

        private readonly Random _random = new Random();

        public void SaveToSap()
        {

            var oc = B1BusinessObjects.ProductionOrders.TemplateObject;
            oc.ItemNo = ItemCode;
            oc.PlannedQuantity = Quantity;
            oc.PostingDate = OrderDate;
            oc.StartDate = OrderDate;
            // The due date falls 1 to 29 days after the order date, because Random.Next excludes
            // its upper bound.
            oc.DueDate = OrderDate.AddDays(new Random().Next(1, 30));


            if (oc.Add() != 0)
            {
                var message = new StringBuilder();
                message.AppendLine();
                message.AppendLine("Itemcode: " + ItemCode);
                message.AppendLine("---------------");
                throw new Exception("Could not create SAP production order: " + GetLastError.ErrorNumberAndDescription + " | " + message);
            }

            // The new order is read back by its key so that its status can be changed in a
            // separate update.
            var key = GetNewObjectKey.KeyAsInteger;
            var prod = B1BusinessObjects.ProductionOrders.GetByKey(key);

            prod.ProductionOrderStatus = BoProductionOrderStatusEnum.boposReleased;
            if (prod.Update() != 0)
            {
                throw new Exception("Could not update the production order (Set released): " + GetLastError.ErrorNumberAndDescription);
            }

            if (CloseProductionOrder)
            {
                var inventoryGenEntry = B1BusinessObjects.Documents.Inventory.InventoryGenEntry.TemplateObject;
                inventoryGenEntry.Lines.BaseEntry = key;
                // The receipt line is based on the new order through BaseEntry and BaseType. No
                // quantity is set on the line here.
                inventoryGenEntry.Lines.BaseType = 202;
                if (inventoryGenEntry.Add() != 0)
                {
                    throw new Exception("Could not create receipt from production: " + GetLastError.ErrorNumberAndDescription);
                }

                // The order is fetched again after the receipt is posted, and only then is it set
                // to closed.
                prod = B1BusinessObjects.ProductionOrders.GetByKey(key);
                prod.ProductionOrderStatus = BoProductionOrderStatusEnum.boposClosed;
                if (prod.Update() != 0)
                {
                    throw new Exception("Could not update the production order (Set closed): " + GetLastError.ErrorNumberAndDescription);
                }
            }

            GC.Collect();
        }
    }
}
