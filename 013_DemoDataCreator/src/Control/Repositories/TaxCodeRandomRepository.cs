/*
 * Picks the tax codes for sales or purchase lines, depending on the side chosen in the
 * constructor. If a code named Exempt exists, only that code is returned. Otherwise a code is kept
 * only when a tax line with the same code has an account for the chosen side, and this filter is
 * skipped when no tax lines exist. An empty result becomes a single entry with an empty code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    public class TaxCodeRandomRepository : Interface.IRandomRepository<TaxCode>
    {
        private readonly TaxCodeType _taxCodeType;

        public enum TaxCodeType
        {
            Sales = 1,
            Purchase = 2
        }

        public TaxCodeRandomRepository(TaxCodeType taxCodeType)
        {
            _taxCodeType = taxCodeType;
        }
      
        public List<TaxCode> GetRange()
        {
            var dataLayer = DatabaseAccessController.Instance;

            var taxCodes = dataLayer.ObjectGenerator<TaxCode>().ToList();
            if (taxCodes.Any(x => x.Code == "Exempt"))
            {
                return taxCodes.Where(x => x.Code == "Exempt").ToList();
            }

            var taxLines = dataLayer.ObjectGenerator<TaxCodeLine>().GetRecords();

            if (taxLines.Count > 0)
            {
                switch (_taxCodeType)
                {
                    case TaxCodeType.Sales:
                        taxCodes =
                            taxCodes.Where(y => taxLines.Any(x => !string.IsNullOrEmpty(x.SalesTaxAccount) && x.Code == y.Code))
                                .ToList();
                        break;
                    case TaxCodeType.Purchase:
                         taxCodes =
                            taxCodes.Where(y => taxLines.Any(x => !string.IsNullOrEmpty(x.PurchaseTaxaccount) && x.Code == y.Code))
                                .ToList();
                        break;
                    default:
                        // Any enum value other than Sales or Purchase throws here.
                        throw new ArgumentOutOfRangeException("_taxCodeType", _taxCodeType, null);
                }
            }


            if (!taxCodes.Any())
            {
                // FakeDocument does not set a line's tax code when it is empty or whitespace, so
                // this entry means the line gets no tax code.
                taxCodes.Add(new TaxCode() { Code = string.Empty });
            }
            return taxCodes.ToList();

        }
    }
}
