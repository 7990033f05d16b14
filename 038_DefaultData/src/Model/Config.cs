/*
 * Maps the root row of @BOY_DEFAULT_CONFIG, keyed by Code and Name, with item and business partner
 * defaults mapped as sub-objects of the same row.
 */
using SBO;

namespace DefaultData.Model {
    [B1Table("@BOY_DEFAULT_CONFIG")]
    public class Config : IB1Object {
        [B1Field("Code", DoNotSetIfThisValue = "")]
        public string Code { get; private set; }

        [B1Field("Name", DoNotSetIfThisValue = "")]
        public string Name { get; private set; }

        [B1SubObject]
        public ConfigItem Item { get; private set; }

        [B1SubObject]
        public ConfigBusinessPartner BusinessPartner { get; private set; }

        public Config(string code, string name, ConfigItem item, ConfigBusinessPartner businessPartner) {
            this.Code = code;
            this.Name = name;

            this.Item = item;
            this.BusinessPartner = businessPartner;
        }

        /// <summary>
        /// Needed for serialization
        /// </summary>
        public Config() {
            // Creating empty sub-objects here means Item and BusinessPartner are never null after
            // either constructor.
            this.Item = new ConfigItem();
            this.BusinessPartner = new ConfigBusinessPartner();
        }
    }
}
