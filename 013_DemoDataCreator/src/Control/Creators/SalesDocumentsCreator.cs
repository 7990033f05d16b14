/*
 * Generates random sales documents for existing customers, then saves each one to SAP Business One
 * and pays most A/R invoices with an incoming payment. Before any document is saved, it books one
 * goods receipt that covers the quantity of every item the documents need, so that stock exists.
 * GenerateFakeData turns the repository data into lists, builds Bogus fakers, totals the
 * quantities per item and calls GoodsReceiptHelper. If that receipt fails, nothing else is
 * created. Each save is followed directly by CreateIncomingPaymentForInvoiceDocument, which reads
 * the key of the object just added, and errors on single documents are reported and skipped.
 */
using Bogus;
using DemoDataCreator.Control.Helpers;
using DemoDataCreator.Interface;
using DemoDataCreator.Model;
using SAPbobsCOM;
using SBO;
using DI = SBO.DI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DemoDataCreator.Control.Creators
{
    public class SalesDocumentsCreator : FakeDataCreatorBase<FakeDocument>
    {
        private readonly GenerationParams _generationParams;
        private readonly IRandomRepository<BusinessPartner> _customerRepository;
        private readonly IRandomRepository<Item> _itemsRepository;
        private readonly IRandomRepository<TaxCode> _taxRepository;
        private readonly IRandomRepository<SalesEmployee> _salesEmployeeRepository;

        public SalesDocumentsCreator(
            GenerationParams generationParams,
            IRandomRepository<BusinessPartner> customerRepository,
            IRandomRepository<Item> itemsRepository,
            IRandomRepository<TaxCode> taxRepository,
            IRandomRepository<SalesEmployee> salesEmployeeRepository)
        {
            _generationParams = generationParams;
            _customerRepository = customerRepository;
            _itemsRepository = itemsRepository;
            _taxRepository = taxRepository;
            _salesEmployeeRepository = salesEmployeeRepository;
        }

        public override List<FakeDocument> GenerateFakeData(int count)
        {
            // Customers with deferred tax are excluded; unlike the purchase side, every item may
            // be sold.
            var customers = _customerRepository
                .GetRange()
                .Where(x => !x.DeferredTax)
                .Select(x => x.CardCode)
                .ToList();

            var allItems = _itemsRepository
                .GetRange()
                .ToList();

            var taxCodes = _taxRepository
                .GetRange()
                .Select(x => x.Code)
                .ToList();

            var salesEmployees = _salesEmployeeRepository
                .GetRange()
                .Select(x => x.SlpCode)
                .ToList();

            // StrictMode requires a rule for every line property; quantity is 1 to 10 and price
            // 100 to 1000, with inclusive bounds.
            var testLines = new Faker<FakeDocumentLine>()
                .StrictMode(true)
                .RuleFor(u => u.Item, f => f.PickRandom(allItems))
                .RuleFor(u => u.Quantity, f => f.Random.Number(1, 10))
                .RuleFor(u => u.Price, f => f.Random.Number(100, 1000))
                .RuleFor(u => u.TaxCode, f => f.PickRandom(taxCodes));

            // Document type, date range and line-count bounds come from GenerationParams, and all
            // the Bogus number bounds here are inclusive.
            var fakeDocuments = new Faker<FakeDocument>()
                .StrictMode(true)
                .RuleFor(u => u.CardCode, f => f.PickRandom(customers))
                .RuleFor(u => u.DocDate, f => f.Date.Between(_generationParams.StartDate, _generationParams.EndDate))
                .RuleFor(u => u.ObjectType, f => f.PickRandom(_generationParams.ObjectTypes))
                .RuleFor(u => u.SalesEmployee, f => f.PickRandom(salesEmployees))
                .RuleFor(u => u.Lines, f => testLines.Generate(f.Random.Number(_generationParams.LinesMinCount, _generationParams.LinesMaxCount)).ToList())
                .Generate(count)
                .ToList();

            // Total quantity needed per item across all generated documents, used to size the
            // goods receipt.
            var itemQuantities = new Dictionary<Item, int>();

            foreach (var lines in fakeDocuments.Select(x => x.Lines))
            {
                foreach (var line in lines)
                {
                    // Keys on the allItems instance with the matching ItemCode, so all lines for
                    // one code add into one entry; e.g. item A on two documents with 3 and 4 gives
                    // 7.
                    var item = allItems.First(x => x.ItemCode == line.Item.ItemCode);

                    if (!itemQuantities.ContainsKey(item))
                    {
                        itemQuantities.Add(item, 0);
                    }

                    itemQuantities[item] += (int)line.Quantity;
                }
            }

            OnNotify("Prepared fake documents data");

            OnNotify("Creating goods receipt to make sure we have something in stock");

            // The receipt must come before any sale so that stock is there; on failure the error
            // is reported and rethrown, so no sales document is saved.
            try
            {
                new GoodsReceiptHelper().CreateGoodsReceiptWithItems(itemQuantities);
                OnNotify("Created fake goods receipt");
            }
            catch (Exception e)
            {
                OnNotify("Error creating goods receipt: " + e);

                throw;
            }

            foreach (var fakeDocument in fakeDocuments)
            {
                // Saving and paying share one try: a failure is reported by its message and the
                // next document is tried, and failed documents stay in the returned list.
                try
                {
                    fakeDocument.SaveToSap();

                    OnNotify($"Created document for BP {fakeDocument.CardCode} | Type: {fakeDocument.ObjectType} | Date: {fakeDocument.DocDate}");

                    CreateIncomingPaymentForInvoiceDocument(fakeDocument);
                }
                catch (Exception e)
                {
                    OnNotify(e.Message);
                }

                // Runs a full garbage collection after every document, whether or not it was
                // saved.
                GC.Collect();
            }

            return fakeDocuments;
        }

        /// <summary>
        /// Shared across calls and used only to decide whether an invoice is paid.
        /// </summary>
        private readonly Random _random = new Random();

        private void CreateIncomingPaymentForInvoiceDocument(FakeDocument fakeDocument)
        {
            // Next(1, 5) yields 1 to 4 and 2, 3 or 4 pass, so about three in four A/R invoices get
            // a payment; other document types never do.
            if (fakeDocument.ObjectType == BoObjectTypes.oInvoices && _random.Next(1, 5) >= 2)
            {
                // Used as the DocEntry of the invoice being paid; this relies on SaveToSap having
                // run just before with nothing else added.
                var invoiceDocEntry = DI.GetNewObjectKey.KeyAsInteger;
                var payment = DI.B1BusinessObjects.Payments.IncomingPayments.TemplateObject;

                payment.CardCode = fakeDocument.CardCode;

                // The payment falls 5 to 69 days after the document date, and that one date is
                // used for all four payment dates.
                var paymentDate = fakeDocument.DocDate.AddDays(new Random().Next(5, 70));
                payment.DocDate = paymentDate;
                payment.DueDate = paymentDate;
                payment.TransferDate = paymentDate;
                payment.TaxDate = paymentDate;

                // Price times quantity summed over the lines, e.g. 3 × 100 plus 2 × 50 gives 400;
                // this is applied fully as cash with no discount.
                var sum = fakeDocument.Lines.Sum(x => x.Price * x.Quantity);

                var appliedInvoice = payment.Invoices;
                appliedInvoice.DocEntry = invoiceDocEntry;
                appliedInvoice.DiscountPercent = 0;
                appliedInvoice.SumApplied = sum;
                appliedInvoice.InvoiceType = BoRcptInvTypes.it_Invoice;

                payment.CashSum = sum;

                // A non-zero result from Add means failure; the exception goes to the per-document
                // catch in GenerateFakeData.
                if (payment.Add() != 0)
                {
                    throw new Exception("Could not create SAP incoming payment: " + DI.GetLastError.ErrorNumberAndDescription);
                }

                OnNotify("Created incoming payment for invoice " + invoiceDocEntry);
            }
        }

        /// <summary>
        /// Holds the inclusive line-count bounds, the date range and the document types to pick
        /// from.
        /// </summary>
        public class GenerationParams
        {
            public GenerationParams(
                int linesMinCount,
                int linesMaxCount,
                DateTime startDate,
                DateTime endDate,
                List<BoObjectTypes> objectTypes)
            {
                LinesMinCount = linesMinCount;
                LinesMaxCount = linesMaxCount;
                StartDate = startDate;
                EndDate = endDate;
                ObjectTypes = objectTypes;
            }

            public int LinesMinCount { get; }

            public int LinesMaxCount { get; }

            public DateTime StartDate { get; }

            public DateTime EndDate { get; }

            public List<BoObjectTypes> ObjectTypes { get; }
        }
    }
}
