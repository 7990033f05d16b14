using QuickCreate.Model.Common;
using SBO.QuariFen;
using SBO.UI;

namespace QuickCreate.View.Providers {
    public class AbstractConfigurationForm : ModuleFormAdapter {
        /// <summary>
        /// Static and shared by every subclass. It only picks the provider row Initialize loads;
        /// each form saves through its own strategy.
        /// </summary>
        protected static IConfigurationUpdateStrategy UpdateStrategy;

        public AbstractConfigurationForm(AddonData addonData)
            : base(addonData) {
        }

        protected static void PopulateConfiguration(B1Form form) {
            form.DBDatasources["@BOY_23_QCP"].Query(new B1Conditions("Code", new[] { UpdateStrategy.ProviderId }));
        }
        protected static void Initialize(B1Form f, IConfigurationUpdateStrategy updateStrategy) {
            // The strategy must be set before the query, because PopulateConfiguration reads its
            // ProviderId.
            UpdateStrategy = updateStrategy;
            using (f.Freeze()) {
                PopulateConfiguration(f);
            }
        }
    }
}
