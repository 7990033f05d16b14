/*
 * Generates random purchase documents from existing vendors, items, tax codes and sales employees,
 * saves each one to SAP Business One, and pays some purchase invoices with an outgoing payment.
 * GenerateFakeData reads candidate values from the four repositories, builds Bogus fakers for
 * lines and documents, then saves the documents one at a time.
 * CreateOutgoingPaymentForInvoiceDocument runs straight after each save because it reads the key
 * of the object just added. A failure on one document is reported through OnNotify and does not
 * stop the others.
 */
using Bogus;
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
    public class PurchaseDocumentsCreator : FakeDataCreatorBase<FakeDocument>
    {
        /// <summary>
        /// Date range, line-count bounds and document types that drive the document faker.
        /// </summary>
        private readonly GenerationParams _generationParams;
        private readonly IRandomRepository<BusinessPartner> _vendorRepository;
        private readonly IRandomRepository<Item> _itemsRepository;
        private readonly IRandomRepository<TaxCode> _taxRepository;
        private readonly IRandomRepository<SalesEmployee> _salesEmployeeRepository;

        public PurchaseDocumentsCreator(
            GenerationParams generationParams,
            IRandomRepository<BusinessPartner> vendorRepository,
            IRandomRepository<Item> itemsRepository,
            IRandomRepository<TaxCode> taxRepository,
            IRandomRepository<SalesEmployee> salesEmployeeRepository)
        {
            _generationParams = generationParams;
            _vendorRepository = vendorRepository;
            _itemsRepository = itemsRepository;
            _taxRepository = taxRepository;
            _salesEmployeeRepository = salesEmployeeRepository;
        }

        public override List<FakeDocument> GenerateFakeData(int count)
        {
            // Vendors with deferred tax are left out, and only their codes are kept.
            var vendors = _vendorRepository
                .GetRange()
                .Where(x => !x.DeferredTax)
                .Select(x => x.CardCode);

            // Only items that are both inventory items and purchase items may appear on lines.
            var allItems = _itemsRepository
                .GetRange()
                .Where(x => x.InventoryItem && x.PurchaseItem);

            var taxCodes = _taxRepository
                .GetRange()
                .Select(x => x.Code);

            var salesEmployees = _salesEmployeeRepository
                .GetRange()
                .Select(x => x.SlpCode)
                .ToList();

            // StrictMode makes Bogus throw if any FakeDocumentLine property has no rule; quantity
            // is 1 to 10 and price 50 to 900, both bounds inclusive.
            var testLines = new Faker<FakeDocumentLine>()
                .StrictMode(true)
                .RuleFor(u => u.Item, f => f.PickRandom(allItems))
                .RuleFor(u => u.Quantity, f => f.Random.Number(1, 10))
                .RuleFor(u => u.Price, f => f.Random.Number(50, 900))
                .RuleFor(u => u.TaxCode, f => f.PickRandom(taxCodes));

            // Each document gets a random vendor, a date between StartDate and EndDate, a type
            // picked from ObjectTypes and between LinesMinCount and LinesMaxCount lines, bounds
            // inclusive.
            var fakeDocuments = new Faker<FakeDocument>()
                .StrictMode(true)
                .RuleFor(u => u.CardCode, f => f.PickRandom(vendors))
                .RuleFor(u => u.DocDate, f => f.Date.Between(_generationParams.StartDate, _generationParams.EndDate))
                .RuleFor(u => u.ObjectType, f => f.PickRandom(_generationParams.ObjectTypes))
                .RuleFor(u => u.SalesEmployee, f => f.PickRandom(salesEmployees))
                .RuleFor(u => u.Lines, f => testLines.Generate(f.Random.Number(_generationParams.LinesMinCount, _generationParams.LinesMaxCount)).ToList())
                .Generate(count)
                .ToList();

            foreach (var fakeDocument in fakeDocuments)
            {
                // Saving and paying share one try, so a failure in either is reported and the loop
                // moves on; documents that failed stay in the returned list.
                try
                {
                    fakeDocument.SaveToSap();

                    OnNotify($"Created document for vendor {fakeDocument.CardCode} | Type: {fakeDocument.ObjectType} | Date: {fakeDocument.DocDate}");

                    CreateOutgoingPaymentForInvoiceDocument(fakeDocument);
                }
                catch (Exception e)
                {
                    OnNotify(e.Message);
                }
            }

            return fakeDocuments;
        }

        /// <summary>
        /// Shared across calls and used only to decide whether an invoice is paid.
        /// </summary>
        private readonly Random _random = new Random();

        private void CreateOutgoingPaymentForInvoiceDocument(FakeDocument fakeDocument)
        {
            // Next(1, 5) yields 1 to 4 and only 3 or 4 pass, so about half of the purchase
            // invoices get a payment; other document types never do.
            if (fakeDocument.ObjectType == SAPbobsCOM.BoObjectTypes.oPurchaseInvoices && _random.Next(1, 5) > 2)
            {
                // Used as the DocEntry of the invoice being paid; this holds only because
                // SaveToSap ran just before with no other object added in between.
                var invoiceDocEntry = DI.GetNewObjectKey.KeyAsInteger;
                var payment = DI.B1BusinessObjects.Payments.VendorPayments.TemplateObject;

                payment.CardCode = fakeDocument.CardCode;

                // The payment falls 5 to 69 days after the invoice date, and that one date fills
                // all four payment date fields.
                var paymentDate = fakeDocument.DocDate.AddDays(new Random().Next(5, 70));
                payment.DocDate = paymentDate;
                payment.DueDate = paymentDate;
                payment.TransferDate = paymentDate;
                payment.TaxDate = paymentDate;

                // Price times quantity summed over the lines, e.g. 3 × 100 plus 2 × 50 gives 400;
                // this is applied in full as a bank transfer with no discount.
                var sum = fakeDocument.Lines.Sum(x => x.Price * x.Quantity);

                var appliedInvoice = payment.Invoices;
                appliedInvoice.DocEntry = invoiceDocEntry;
                appliedInvoice.DiscountPercent = 0;
                appliedInvoice.SumApplied = sum;
                appliedInvoice.InvoiceType = BoRcptInvTypes.it_PurchaseInvoice;

                payment.TransferSum = sum;

                // A non-zero result from Add means failure; the exception is caught and reported
                // by the per-document catch in GenerateFakeData.
                if (payment.Add() != 0)
                {
                    throw new Exception("Could not create SAP outgoing payment: " + DI.GetLastError.ErrorNumberAndDescription);
                }
                OnNotify("Created outgoing payment for invoice " + invoiceDocEntry);
            }
        }

        /// <summary>
        /// Immutable settings read by GenerateFakeData; LinesMinCount and LinesMaxCount are
        /// inclusive bounds on the number of lines per document.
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
