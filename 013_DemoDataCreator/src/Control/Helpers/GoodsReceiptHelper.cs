/*
 * Posts one goods receipt in SAP dated now. It has a line for each given item that is both an
 * inventory and a purchase item, using the dictionary value as the quantity, the item's posting
 * warehouse and a random price. If SAP rejects the document, an exception carries its error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DemoDataCreator.Model;
using SBO.DI;
using static SBO.DI.B1BusinessObjects.Documents.Inventory;

namespace DemoDataCreator.Control.Helpers
{
    public class GoodsReceiptHelper
    {

        public void CreateGoodsReceiptWithItems(Dictionary<Item, int> itemsToCreate)
        {
            var goodsReceiptDocument = InventoryGenEntry.TemplateObject;
            goodsReceiptDocument.DocDate = DateTime.Now;
            // The document starts with one open line, so the first item fills it and Lines.Add
            // runs only before each later item.
            var isFirstItem = true;
            var random = new Random();
            foreach (var itemToReceive in itemsToCreate.Where(x => x.Key.InventoryItem && x.Key.PurchaseItem))
            {
                if (isFirstItem)
                {
                    isFirstItem = false;
                }
                else
                {
                    goodsReceiptDocument.Lines.Add();
                }
                goodsReceiptDocument.Lines.ItemCode = itemToReceive.Key.ItemCode;
                goodsReceiptDocument.Lines.Quantity = itemToReceive.Value;
                goodsReceiptDocument.Lines.WarehouseCode = itemToReceive.Key.WarehouseToUseForPostings;
                //NOTE: required since incoming goods are created based on purchase price list.
                goodsReceiptDocument.Lines.Price = random.Next(100,300);
            }
            if (goodsReceiptDocument.Add() != 0)
            {
                throw new Exception($"Could not create SAP goods receipt: {GetLastError.ErrorNumberAndDescription}");
            }
        }
    }
}
