/*
 * Loads business partners of type C that are valid and not frozen, then keeps only those whose
 * validity window covers the current time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    public class CustomerRandomRepository : Interface.IRandomRepository<BusinessPartner>
    {
        public List<BusinessPartner> GetRange()
        {
            // The date check runs on the materialized list. A DateTime.MinValue bound counts as
            // open, so ValidFrom MinValue with ValidTo tomorrow passes.
            return DatabaseAccessController.Instance.ObjectGenerator<BusinessPartner>().Where(x => x.Type == "C" && x.Valid == true && x.Frozen == false).ToList().Where(x => (x.ValidFrom == DateTime.MinValue || x.ValidFrom <= DateTime.Now) && (x.ValidTo == DateTime.MinValue || x.ValidTo > DateTime.Now)).ToList();
        }
    }
}
