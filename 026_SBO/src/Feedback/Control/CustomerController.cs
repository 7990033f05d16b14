/*
 * Takes a snapshot of the SAP version and the database type at construction and renders them as a
 * customer XML element for the feedback report.
 */
using System.Xml.Linq;
using SBO.QuariFen;
using SBO.Feedback.Model;

namespace SBO.Feedback.Control
{
    public class CustomerController
    {
        private readonly Customer _customer;

        public CustomerController()
        {
            var databaseType = string.Empty;

            // The database type is read only when a DI connection exists. Without one, or if
            // reading it throws, it stays an empty string.
            try
            {
                if (Addon.AddonData.ConnectedToDi)
                    databaseType = Addon.CurrentDatabaseType.ToString();
            }
            catch
            {
                
            }

            _customer = new Customer(Addon.CachedStartupInformation.SapVersionMajor, Addon.CachedStartupInformation.SapVersionRaw, databaseType);
        }

        public XElement GetAsXElement()
        {            
            var customerElement = new XElement("customer");
            customerElement.Add(new XElement("sboVersionMajor", _customer.SboVersionMajor.ToString()));
            customerElement.Add(new XElement("sboVersionRaw", _customer.SboVersionRaw));
            customerElement.Add(new XElement("databaseType", _customer.DatabaseType));

            return customerElement;
        }
    }
}
