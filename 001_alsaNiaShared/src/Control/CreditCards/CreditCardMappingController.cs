/*
 * Base class for gateway-specific card mapping. It reads and replaces the rows that map gateway
 * card types to SAP credit cards, scoped to the gateway chosen in configuration, and lists the SAP
 * credit cards. Subclasses supply their gateway's type names and may override how a type resolves
 * to a mapping row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess;

namespace alsaNia.Shared.Control.CreditCards
{
    public abstract class CreditCardMappingController : ICreditCardMappingController {
        private readonly IConfigurationController _configurationController;
        private readonly DataLayerInstance _dataAccessController;

        /// <summary>
        /// Each subclass returns its gateway's card type names. Callers test incoming types against
        /// the keys.
        /// </summary>
        public abstract Dictionary<string, string> GetGatewayCreditCardTypes();

        public CreditCardMappingController(IConfigurationController configurationController, IDataAccessController dataAccessController)
        {
            _configurationController = configurationController;
            _dataAccessController = dataAccessController.Instance;
        }


        public List<CreditCardMappingLine> GetCreditCardMapping()
        {
            // Only rows whose Gateway equals the configured value are returned, so rows for other
            // gateways in the same table are ignored.
            var key = _configurationController.GetConfiguration().Gateway;
            return _dataAccessController.ObjectGenerator<CreditCardMappingLine>().Where(x => x.Gateway == key).ToList();
        }

        /// <summary>
        /// Replacement is delete-then-insert. Every row for the configured gateway is removed, then
        /// each given line is added with its code preserved. An empty list leaves that gateway with
        /// no mappings.
        /// </summary>
        public void UpdateCreditCardMapping(List<CreditCardMappingLine> mappings)
        {
            var key = _configurationController.GetConfiguration().Gateway;
            var delete = string.Format("DELETE FROM [@{0}] WHERE U_{1} = @Gateway", "BOY_E0_CC_MAPPING", "Gateway");
            var cmdDelete = new DataLayerCommand(delete);
            // The gateway value is cast and bound as an integer parameter, so it is not built into
            // the SQL text.
            cmdDelete.AddParameter("@Gateway", (int)key);
            _dataAccessController.ExecuteCommand(cmdDelete);
            
            foreach (var line in mappings)
            {
                _dataAccessController.UserTable.AddRecord(line, UserTableAddOption.PreserveCode);
            }
        }

        public List<SapCreditCard> GetSapCreditCards() {
            return _dataAccessController.ObjectGenerator<SapCreditCard>().GetRecords();
        }

        /// <summary>
        /// An exact key match wins, then the "-1" row. For example, a "Laser" card with neither a
        /// Laser row nor a "-1" row throws ArgumentOutOfRangeException naming the type.
        /// </summary>
        public virtual CreditCardMappingLine GetSapCreditCardFromGatewayCard(string gatewayCard, string transactionReference) {
            var mapping = GetCreditCardMapping();
            var casted = mapping.FirstOrDefault(x => x.InternalKey == gatewayCard);
            if (casted == null) {
               casted = mapping.FirstOrDefault(x=>x.InternalKey == "-1");      
            }
            if (casted == null) {
                throw new ArgumentOutOfRangeException(string.Format("Credit card of type: {0} has not been mapped to a SAP Credit Card and no default value is setup. Please define the mapping using the configuration.",gatewayCard));
            }
            return casted;
        }
    }
}
