/*
 * Update strategy for provider id "5": it reads the form's current record as a GraydonConfigration
 * and saves it through a new controller.
 */
using QuickCreate.Control.GraydonNl;

using SBO.UI;
using SBO.UI.FormItems;

namespace QuickCreate.Model.Common
{
    public class GraydonUpdateStrategy : IConfigurationUpdateStrategy
    {
        #region Public

        public void UpdateConfiguration(B1Form form)
        {
            GraydonConfigurationController graydonConfigurationController = new GraydonConfigurationController();
            GraydonConfigration configuration = B1DBDatasource.ObjectGenerator<GraydonConfigration>.GetCurrentRecord(form);

            // When GetCurrentRecord returns null, nothing is saved and no error is raised.
            if (configuration != null)
            {
                graydonConfigurationController.UpdateConfiguration(configuration);                
            }
        }

        public string ProviderId
        {
            get { return "5"; }
        }
        #endregion
    }
}
