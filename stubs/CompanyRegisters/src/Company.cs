// Stand-in data (not a real register): a company as the register stand-ins hold it, and a private
// person as NN Markedsdata's person register holds them.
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

    /// <summary>A private person as NN Markedsdata's person register holds them: one subscription per number.</summary>
    public class Person
    {
        /// <summary>The register's person id (TDC PID).</summary>
        public long Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>Street and house number.</summary>
        public string Street { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
    }
}
