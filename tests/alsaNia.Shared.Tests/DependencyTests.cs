/*
 * Builds the shared Unity container from a stored configuration and a data access that has no data
 * layer. It checks that the configured gateway resolves to the SecureTrading controller as one
 * shared object, and that building the container throws for a gateway value with no case.
 */
using alsaNia.Shared.Control;
using alsaNia.Shared.Core;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using Elderix.Utilities.Exceptions;
using SBO.DataAccess;
using Unity;
using Xunit;

namespace alsaNia.Shared.Tests
{
    public class DependencyTests
    {
        private class NoDataAccess : IDataAccessController
        {
            /// <summary>
            /// Always null, which is enough for tests that only build the container and resolve
            /// from it.
            /// </summary>
            public DataLayerInstance Instance { get { return null; } }
        }

        [Fact]
        public void ConfiguredSecureTradingGatewayIsWhatTheContainerGives()
        {
            var container = new SharedDependencyController().GetUnityContainer(new StoredConfigurationController(), new NoDataAccess());

            var gateway = container.Resolve<IGatewayController>();

            Assert.IsType<SecureTradingGatewayController>(gateway);
            // Resolving twice gives the same object, so the gateway is registered as a single
            // instance.
            Assert.Same(gateway, container.Resolve<IGatewayController>());
        }

        [Fact]
        public void GatewayWithoutABranchIsRefusedAtStartUp()
        {
            var configuration = new StoredConfigurationController();
            // A value the gateway switch has no case for, as the expected exception shows.
            configuration.Stored.Gateway = (Gateways)99;

            Assert.Throws<MissingCaseInSwitchStatementException>(() =>
                new SharedDependencyController().GetUnityContainer(configuration, new NoDataAccess()));
        }
    }
}
