// Stand-in data (not a real register): a company as the register stand-ins hold it.
using System.Collections.Generic;

namespace CompanyRegisters
{
    public class Company
    {
        /// <summary>The register's own id (NN Markedsdata's TDC id).</summary>
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>The register number: organisation, company or dossier number.</summary>
        public string Number { get; set; }
        public string Street { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string VatNumber { get; set; }
        /// <summary>Empty for a company in good standing, else "Bankrupt", "Liquidation" or "Dissolved".</summary>
        public string Status { get; set; }
        /// <summary>When the register last changed the company's data.</summary>
        public System.DateTime Updated { get; set; } = System.DateTime.Today;
        public List<DecisionMaker> DecisionMakers { get; } = new List<DecisionMaker>();
    }

    public class DecisionMaker
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
    }
}
