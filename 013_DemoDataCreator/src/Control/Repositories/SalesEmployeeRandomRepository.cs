/*
 * Returns the active sales employees. When there are none, it returns a single placeholder with
 * SlpCode -1.
 */
using System.Collections.Generic;
using System.Linq;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control.Repositories
{
    public class SalesEmployeeRandomRepository : Interface.IRandomRepository<SalesEmployee>
    {
        public List<SalesEmployee> GetRange()
        {
            var salesEmployees = DatabaseAccessController.Instance.ObjectGenerator<SalesEmployee>().Where(x => x.Active).ToList();
            if (salesEmployees.Count == 0)
            {
                // FakeDocument leaves the sales person unset for code -1, so the list never comes
                // back empty.
                salesEmployees.Add(new SalesEmployee()
                {
                    Active = true,
                    SlpCode = -1
                }); // None
            }
            return salesEmployees.ToList();
        }
    }
}
