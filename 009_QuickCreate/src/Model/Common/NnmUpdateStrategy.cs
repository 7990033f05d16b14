/*
 * Update strategy for provider id "3": it reads the form's current record as an NnConfiguration
 * and hands it straight to the static controller, with no null check.
 */
using QuickCreate.Control.NNM;
using QuickCreate.Model.Nnm;
using SBO.UI;
using SBO.UI.FormItems;

namespace QuickCreate.Model.Common
{
    public class NnmUpdateStrategy : IConfigurationUpdateStrategy
    {
        #region Public

        public void UpdateConfiguration(B1Form form)
        {
            NnmConfigurationController.UpdateConfiguration(B1DBDatasource.ObjectGenerator<NnConfiguration>.GetCurrentRecord(form));
        }

        public string ProviderId
        {
            get { return "3"; }
        }

        #endregion
    }
}
