/*
 * Generates fake production orders through the shared creator base. It picks eligible item codes
 * from the item repository, has Bogus fill each order with a random item, quantity, date inside
 * the GenerationParams window and close flag, and then saves the orders to SAP one at a time,
 * reporting progress through OnNotify.
 */
using System;
using System.Linq;
using Bogus;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Creators
{
    public class ProductionCreator : FakeDataCreatorBase<FakeProductionOrder>
    {
        private readonly GenerationParams _generationParams;
        private readonly Interface.IRandomRepository<Item> _itemsRepository;

        public ProductionCreator(GenerationParams generationParams, Interface.IRandomRepository<Item> itemsRepository)
        {
            _generationParams = generationParams;
            _itemsRepository = itemsRepository;
        }

        public override System.Collections.Generic.List<FakeProductionOrder> GenerateFakeData(int count)
        {
            // Only items that meet all four literal conditions are eligible. The list is
            // materialized, so PickRandom draws from a fixed set.
            var items = _itemsRepository.GetRange().Where(
                    x => x.ProcurementMethod == "M" && x.ComponentWarehouse == "B" && x.BomType == "P" && x.InventoryItem)
                    .Select(x => x.ItemCode)
                    .ToList();
            // With no eligible items there is nothing to pick from, so the method reports this and
            // returns an empty list without saving anything.
            if (items.Count == 0)
            {
                OnNotify($"No items that can be used for production. Please create items that can be used for production to create production orders.");
                return new System.Collections.Generic.List<FakeProductionOrder>();
            }
            // StrictMode makes Bogus throw if any FakeProductionOrder property has no rule.
            // Quantities fall between 3 and 10.
            var returnValue = new Faker<FakeProductionOrder>()
                .StrictMode(true)
                .RuleFor(u => u.ItemCode, f => f.PickRandom(items))
                .RuleFor(u => u.Quantity, f => f.Random.Double(3, 10))
                .RuleFor(u => u.OrderDate, f => f.Date.Between(_generationParams.StartDate, _generationParams.EndDate))
                .RuleFor(u => u.CloseProductionOrder, f => f.Random.Bool())
                .Generate(count);
            // A failed save is only reported and the loop moves on, so the returned list also
            // holds orders that never reached SAP.
            foreach (var item in returnValue)
            {
                try
                {
                    item.SaveToSap();
                    OnNotify($"Created production order for item {item.ItemCode}");
                }
                catch (Exception e)
                {
                    OnNotify(e.Message);
                }
            }
            return returnValue;
        }

        public class GenerationParams
        {
            public DateTime StartDate { get; }
            public DateTime EndDate { get; }


            public GenerationParams(DateTime startDate, DateTime endDate)
            {
                StartDate = startDate;
                EndDate = endDate;
            }
        }
    }
}
