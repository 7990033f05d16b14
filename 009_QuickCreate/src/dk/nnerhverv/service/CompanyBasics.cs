/*
 * Declares an empty class with no fields and a constructor that does nothing.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace QuickCreate.dk.nnerhverv.service {
    public class CompanyBasics {
        public CompanyBasics() {
        }
    }
}
