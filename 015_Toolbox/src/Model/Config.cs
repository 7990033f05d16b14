using SBO;
using SBO.Enviroment;

using SAPbobsCOM;
using SAPbouiCOM;

namespace Toolbox.Model
{
    /// <summary>
    /// Maps one row of the toolbox configuration table; the sub-objects below read their own
    /// columns from the same table, so the whole row is split across several classes.
    /// </summary>
    [B1Table("@BOY_TOOLBOX_CONFIG")]
    public class Config : IB1Object
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Config"/> class.
        /// </summary>
        /// <param name="code">The code.</param> 
        /// <param name="name">The name.</param>
        /// <param name="businessPartner">The business partner.</param>
        /// <param name="items">The items.</param>
        /// <param name="documents">The documents.</param>
        /// <param name="banking">The banking.</param>
        /// <param name="financials">The financials.</param>
        /// <param name="humanResources">The human resources.</param>
        /// <param name="usability">The usability.</param>
        public Config(string code, string name, ConfigBusinessPartner businessPartner, ConfigItems items, 
            ConfigDocuments documents, ConfigBanking banking, ConfigFinancials financials, ConfigHumanResources humanResources, ConfigUsability usability)
        {
            // Code and Name carry DoNotSetIfThisValue set to empty, so an empty string here leaves
            // the stored field untouched instead of writing an empty value.
            Code = code;
            Name = name;
            BusinessPartner = businessPartner;
            Items = items;
            Documents = documents;
            Banking = banking;
            Financials = financials;
            HumanResources = humanResources;
            Usability = usability;
        }

        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        [B1Field("Code", DoNotSetIfThisValue = "")]
        public string Code  { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [B1Field("Name", DoNotSetIfThisValue = "")]
        public string Name { get; private set; }

        /// <summary>
        /// Gets the business partner.
        /// </summary>
        /// <value>
        /// The business partner.
        /// </value>
        [B1SubObject]
        public ConfigBusinessPartner BusinessPartner { get; private set; }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        [B1SubObject]
        public ConfigItems Items { get; private set; }

        /// <summary>
        /// Gets the documents.
        /// </summary>
        /// <value>
        /// The documents.
        /// </value>
        [B1SubObject]
        public ConfigDocuments Documents { get; private set; }

        /// <summary>
        /// Gets the banking.
        /// </summary>
        /// <value>
        /// The banking.
        /// </value>
        [B1SubObject]
        public ConfigBanking Banking { get; private set; }

        /// <summary>
        /// Gets the financials.
        /// </summary>
        /// <value>
        /// The financials.
        /// </value>
        [B1SubObject]
        public ConfigFinancials Financials { get; private set; }

        /// <summary>
        /// Gets the human resources.
        /// </summary>
        /// <value>
        /// The human resources.
        /// </value>
        [B1SubObject]
        public ConfigHumanResources HumanResources { get; private set; }

        /// <summary>
        /// Gets the usability.
        /// </summary>
        /// <value>
        /// The usability.
        /// </value>
        [B1SubObject]
        public ConfigUsability Usability { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Config"/> class.
        /// </summary>
        public Config()
        {
            // Every sub-object is created up front so callers can read Config.Items and the other
            // sections without null checks, even before anything is loaded.
            BusinessPartner = new ConfigBusinessPartner();
            Items = new ConfigItems();
            Documents = new ConfigDocuments();
            Banking = new ConfigBanking();
            Financials = new ConfigFinancials();
            HumanResources = new ConfigHumanResources();
            Usability = new ConfigUsability();
        }
    }
}
