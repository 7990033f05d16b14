/*
 * Builds an item master record for the SAP Business One DI API from a mapped business object and
 * saves it. GetBusinessObject takes the Items template object and fills it in three passes: header
 * properties and header user fields, then existing price list lines, then warehouse lines. Each
 * pass reads values from the business object through property maps and writes them with the
 * B1BusinessObjectController reflection helpers. Sub-objects such as the price list, the warehouse
 * info and their user field collections are fetched lazily and cached in fields. GetBusinessObject
 * resets those fields at its start, and Add clears them when it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Item.Attributes;
using SBO.DI.BusinessObjectGenerators.Item.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Item
{
    public class B1ItemGenerator : B1BusinessObjectGenerator<SAPbobsCOM.IItems>
    {
        /// <summary>
        /// Lazily fetched sub-objects of the current SapObject; each stays null until its getter
        /// first runs and is reset for every new item, so nothing from a previous item is reused.
        /// </summary>
        private SAPbobsCOM.Fields _headerUdfFieldsObject;
        private SAPbobsCOM.Items_Prices _priceListsObject;
        private SAPbobsCOM.Fields _pricelistUdfFieldsObject;
        private SAPbobsCOM.ItemWarehouseInfo _warehouseObject;
        private SAPbobsCOM.Fields _warehouseUdfFieldsObject;

        /// <summary>
        /// Hands the header property enum type to the base generator.
        /// </summary>
        public B1ItemGenerator() : base(typeof(B1ItemPropertyType))
        {
        }
        
        /// <summary>
        /// Fills the template through GetBusinessObject and saves it. A nonzero result from Add
        /// becomes an exception carrying the DI API's last error number and description, and every
        /// failure is rethrown with a generator prefix and the original exception as inner
        /// exception.
        /// </summary>
        public override void Add(IB1BusinessObject businessObject)
        {
            try
            {
                SapObject = GetBusinessObject(businessObject);

                if (SapObject.Add() != 0)
                {
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error generating item with BusinessObjectGenerator ({0})", ex.Message), ex);
            }
            finally
            {
                // Clears the item and cached sub-object references whether or not the save
                // succeeded, then forces a garbage collection so the dropped references are
                // collected at once.
                SapObject = null;
                _headerUdfFieldsObject = null;
                _priceListsObject = null;
                _pricelistUdfFieldsObject = null;
                _warehouseObject = null;
                _warehouseUdfFieldsObject = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Returns the filled template without saving it; Add calls this before saving.
        /// </summary>
        public override SAPbobsCOM.IItems GetBusinessObject(IB1BusinessObject businessObject)
        {
            // The caches are cleared here because SapObject is replaced by a fresh template, and
            // the getters would otherwise return sub-objects of the previous one.
            BusinessObject = businessObject;
            SapObject = B1BusinessObjects.Items.TemplateObject;
            _headerUdfFieldsObject = null;
            _priceListsObject = null;
            _pricelistUdfFieldsObject = null;
            _warehouseObject = null;
            _warehouseUdfFieldsObject = null;

            // Property maps are built only on the first call, from that call's object type, and
            // then reused for every later object.
            if(HeaderPropertyMaps == null)
            {
                Type businessObjectType = businessObject.GetType();
                HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(businessObjectType, B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(typeof(B1ItemPropertyType)), typeof(B1ItemPropertyType), true);
            }

            // Header data is set first; it skips the price and warehouse entries, which the next
            // two steps handle.
            SetHeaderData();
            SetPriceListData();
            SetWarehouseData();

            return SapObject;
        }

        /// <summary>
        /// Writes the business object's warehouse list into the item's warehouse lines. It returns
        /// without change when no map entry with type number 35 exists or when its value is null.
        /// </summary>
        private void SetWarehouseData()
        {
            B1BusinessObjectPropertyMap childPropertyMapEntry = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, 35);

            if (childPropertyMapEntry == null)
            {
                return;
            }

            IList warehouses = B1BusinessObjectController.GetValueAsList(childPropertyMapEntry, BusinessObject);
            if (warehouses == null)
            {
                return;
            }

            IEnumerable<IB1BusinessObjectPropertyMap> warehousePropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(childPropertyMapEntry, typeof(B1ItemPropertyTypeWarehouse), true);
            bool isInit = true;

            // The first element fills the line that is already current, and each later one first
            // adds a line; with three warehouses Add runs twice, giving three lines.
            foreach (IB1BusinessObject item in warehouses)
            {
                if(isInit)
                {
                    isInit = false;
                }
                else
                {
                    GetWareHouseObject().Add();
                }

                foreach (B1BusinessObjectPropertyMap propertyMap in warehousePropertyMaps)
                {
                    var warehousePropertyType = (B1ItemPropertyTypeWarehouse) propertyMap.TypeAsInteger;
                    // User-defined fields go to the warehouse object's user field collection, and
                    // every other mapped property goes onto the warehouse object itself.
                    if(warehousePropertyType == B1ItemPropertyTypeWarehouse.UserDefinedField)
                    {
                        B1BusinessObjectController.SetUdfViaReflection(item, propertyMap, GetWareHouseUdfFieldsObject());
                    }
                    else
                    {
                        B1BusinessObjectController.SetPropertyViaReflection(item, propertyMap, GetWareHouseObject());
                    }
                }
            }
        }

        /// <summary>
        /// Cached on first use and taken from the cached warehouse object, so both getters keep
        /// returning the same instances for the current item.
        /// </summary>
        private SAPbobsCOM.Fields GetWareHouseUdfFieldsObject()
        {
            return _warehouseUdfFieldsObject ?? (_warehouseUdfFieldsObject = GetWareHouseObject().UserFields.Fields);
        }

        private SAPbobsCOM.ItemWarehouseInfo GetWareHouseObject()
        {
            return _warehouseObject ?? (_warehouseObject = SapObject.WhsInfo);
        }

        /// <summary>
        /// Updates existing price list lines only: each incoming entry is matched by its price list
        /// id to a line already on the item, and an unknown id throws instead of adding a line.
        /// Returns early when the map entry with type number 34 or its value is missing.
        /// </summary>
        private void SetPriceListData()
        {
            B1BusinessObjectPropertyMap childPropertyMapEntry = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, 34);
            if (childPropertyMapEntry == null)
            {
                return;
            }

            IList priceLists = B1BusinessObjectController.GetValueAsList(childPropertyMapEntry, BusinessObject);
            if (priceLists == null)
            {
                return;
            }

            IEnumerable<IB1BusinessObjectPropertyMap> pricePropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(childPropertyMapEntry, typeof(B1ItemPropertyTypePricelist), false);
            // The map with type number 2 supplies the id used for matching; without it no entry
            // can be matched, so the method throws.
            IB1BusinessObjectPropertyMap priceListPropertyMap = pricePropertyMaps.FirstOrDefault(x => x.TypeAsInteger == 2);
            if (priceListPropertyMap == null)
            {
                throw new Exception("Sub-object representing 'PriceLists' does not have a Property with the mandatory 'PriceList' Attribute");
            }

            // Maps each existing line's price list id to its line index; for example, lines with
            // ids 1, 2 and 3 give {1:0, 2:1, 3:2}. A repeated id on two lines would make
            // Dictionary.Add throw.
            var itemPriceDictionary = new Dictionary<int, int>();

            var items_Prices = GetPriceListObject();
            for (int i = 0; i < items_Prices.Count; i++)
            {
                items_Prices.SetCurrentLine(i);
                itemPriceDictionary.Add(items_Prices.PriceList, i);
            }
            
            foreach (IB1BusinessObject item in priceLists)
            {
                int priceListId = B1BusinessObjectController.GetValueAsInteger(priceListPropertyMap, item);
                if(!itemPriceDictionary.ContainsKey(priceListId))
                {
                    throw new Exception(string.Format("Unable to set Item Prices - A Pricelist with id {0} was tried set but was not found in the database",priceListId));
                }

                
                items_Prices.SetCurrentLine(itemPriceDictionary[priceListId]);

                foreach (B1BusinessObjectPropertyMap propertyMap in pricePropertyMaps)
                {
                    var priceListPropertyType = (B1ItemPropertyTypePricelist) propertyMap.TypeAsInteger;
                    if (priceListPropertyType == B1ItemPropertyTypePricelist.UserDefinedField)
                    {
                        B1BusinessObjectController.SetUdfViaReflection(item, propertyMap, GetPriceListUdfFieldsObject());
                    }
                    else
                    {
                        B1BusinessObjectController.SetPropertyViaReflection(item, propertyMap, items_Prices);
                    }
                }
            }
        }

        private SAPbobsCOM.Items_Prices GetPriceListObject()
        {
            return _priceListsObject ?? (_priceListsObject = SapObject.PriceList);
        }

        /// <summary>
        /// Copies every header map onto the item: user-defined fields go to the item's user field
        /// collection, Prices and Warehouses entries are skipped, and anything else is set on
        /// SapObject by reflection.
        /// </summary>
        private void SetHeaderData()
        {
            foreach (B1BusinessObjectPropertyMap propertyMap in HeaderPropertyMaps)
            {
                var itemPropertyType = (B1ItemPropertyType) propertyMap.TypeAsInteger;
                switch(itemPropertyType)
                {
                    case B1ItemPropertyType.UserDefinedField:
                        B1BusinessObjectController.SetUdfViaReflection(BusinessObject, propertyMap, GetHeaderUdfFieldsObject());
                        break;

                    case B1ItemPropertyType.Prices:
                        break;

                    case B1ItemPropertyType.Warehouses:
                        break;
                    default:
                        B1BusinessObjectController.SetPropertyViaReflection(BusinessObject, propertyMap, SapObject);
                        break;
                }
            }
        }

        private SAPbobsCOM.Fields GetHeaderUdfFieldsObject()
        {
            return _headerUdfFieldsObject ?? (_headerUdfFieldsObject = SapObject.UserFields.Fields);
        }

        private SAPbobsCOM.Fields GetPriceListUdfFieldsObject()
        {
            return _pricelistUdfFieldsObject ?? (_pricelistUdfFieldsObject = GetPriceListObject().UserFields.Fields);
        }
    }
}
