/*
 * Configuration update strategy for provider id "2": it reads the form's current data source
 * record as a BrønnøyConfiguration and passes it to the static controller to save.
 */
using QuickCreate.Control.Brønnøy;
using QuickCreate.Model.Brønnøy;
using SBO.UI;
using SBO.UI.FormItems;

namespace QuickCreate.Model.Common
{
    public class BrønnøyUpdateStrategy : IConfigurationUpdateStrategy
    {
        #region Public

        public void UpdateConfiguration(B1Form form)
        {
            BrønnøyConfiguration configuration =
                B1DBDatasource.ObjectGenerator<BrønnøyConfiguration>.GetCurrentRecord(form);

            BrønnøyConfigurationController.UpdateConfiguration(configuration);
        }

        public string ProviderId
        {
            get { return "2"; }
        }

        #endregion
    }
}
