/*
 * Returns the vendors available for random picks. These are business partners of type S in the
 * company's local currency that are valid and not frozen, further narrowed in memory to those
 * whose validity window covers the current moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DemoDataCreator.Model;
using SBO.Businesslogic;
using SBO.DataAccess.QueryProvider;

namespace DemoDataCreator.Control.Repositories
{
    public class VendorRandomRepository : Interface.IRandomRepository<BusinessPartner>
    {
        public List<BusinessPartner> GetRange()
        {
            //SQL Translation: couldn't been done because of the Now. date proberty.
            var localCurrency = B1CompanyInfo.GetCompanyInfo().LocalCurrency;
            var items = DatabaseAccessController.Instance
                .ObjectGenerator<BusinessPartner>()
                .Where(x => x.Type == "S" && x.Currency == localCurrency && x.Valid && !x.Frozen)
                .ToList();
            // A MinValue bound counts as unset. ValidFrom is inclusive and ValidTo is exclusive.
            return items
                .Where(
                    x =>
                        (x.ValidFrom == DateTime.MinValue || x.ValidFrom <= DateTime.Now) &&
                        (x.ValidTo == DateTime.MinValue || x.ValidTo > DateTime.Now))
                .ToList();
        }
    }
}
