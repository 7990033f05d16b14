/*
 * Supplies configuration to the integration layer by fetching the Config record whose Code key is
 * "Setup" through the injected data access controller, and lets the base controller decide when
 * that database read happens.
 */
using alsaNia.Shared.Control;
using alsaNia.Shared.Model;
using System;
using alsaNia.Shared.Interfaces;

namespace alsaNia.Integration.Control
{
    class ConfigurationController : BaseConfigurationController 
    {
        private readonly IDataAccessController _dataAccessController;

        public ConfigurationController(IDataAccessController dataAccessController)
        {
            _dataAccessController = dataAccessController;
        }

        public override void UpdateConfiguration(Config configuration)
        {
            // Always throws NotSupportedException, so configuration can only be read through this
            // controller, never written.
            throw new NotSupportedException();
        }

        protected override Config GetConfigurationFromDatabase()
        {
            return _dataAccessController.Instance.ObjectGenerator<Config>().GetRecordByKey("Code", "Setup");
        }
    }
}
