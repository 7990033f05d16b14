/*
 * Asks the DI API CompanyService for an item price. One ItemPriceParams object is created per
 * instance and reused: each call overwrites its card code, item code, date and quantity before
 * querying. A full garbage collection is forced after each call.
 */
using System;
using SAPbobsCOM;
using SBO.DI;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    public class SboItemPriceController
    {
        private readonly CompanyService _companyService;
        private readonly ItemPriceParams _itemPriceParams;

        public SboItemPriceController()
        {
            // The company service comes from Connection.SboCompany at construction, so the
            // instance stays bound to that company object.
            _companyService = Connection.SboCompany.GetCompanyService();
            _itemPriceParams = (ItemPriceParams)_companyService.GetDataInterface(CompanyServiceDataInterfaces.csdiItemPrice);
        }


        public ItemPriceReturnParams GetItemPrice(string cardCode, string itemCode, DateTime date, double quantity)
        {
            _itemPriceParams.CardCode = cardCode;
            _itemPriceParams.ItemCode = itemCode;
            _itemPriceParams.Date = date;
            _itemPriceParams.InventoryQuantity = quantity;

            ItemPriceReturnParams p = _companyService.GetItemPrice(_itemPriceParams);
            GC.Collect();
            return p;
        }

    }
}
