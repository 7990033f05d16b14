/*
 * Opens the data launcher for the record shown on the calling form. The form type selects a table
 * and a key field, the key is read from that table's datasource, and DataLauncherForm.OpenForm
 * receives the form and the key. It works only in OK or View mode, for four form types, and not
 * under browser access; each refusal shows an error on the status bar.
 */
using SAPbouiCOM;
using FunctionButtons.LRF;
using SBO.UI;

namespace FunctionButtons.View.FunctionExecution
{
    public static class DataLauncher
    {
        #region Methods

        public static void Execute(B1Form eventForm)
        {
            // Only OK and View mode pass this check; any other mode, such as Add or Find, falls to
            // the else branch and shows an error.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_VIEW_MODE)
            {
                string documentName, documentCodeName;

                switch (eventForm.TypeEx)
                {
                    case "134":
                        documentName = "OCRD";
                        documentCodeName = "CardCode";
                        break;

                    case "150":
                        documentName = "OITM";
                        documentCodeName = "ItemCode";
                        break;

                    case "60100":
                        documentName = "OHEM";
                        documentCodeName = "empID";
                        break;

                    //Activities
                    case "651":
                        documentName = "OCLG";
                        documentCodeName = "ClgCode";
                        break;

                    default:
                        Notification.StatusbarError(Translation.NotSupportedForTheSelectedDataType);
                        return;
                }

                // Reads the key of the current record from the datasource chosen above, e.g.
                // CardCode from OCRD when the form type is 134.
                string code = eventForm.DBDatasources[documentName].GetValueAsString(documentCodeName);

                // An empty key ends the call with no message, and the browser-access check runs
                // only when a key exists.
                if (code != string.Empty)
                {
                    if (SBO.QuariFen.Addon.IsBrowserAccess())
                    {
                        Notification.StatusbarError(SBO.QuariFen.LRF.SboTranslation.ThisFeatureIsNotAvaliableInBrowserAccess);
                        return;
                    }

                    DataLauncherForm.OpenForm(eventForm, code);
                }
            }
            else
            {
                Notification.StatusbarError(Translation.TheFormNeedsToBeInOkModeInOrderForDatalauncherToBeActivated);
            }
        }

        #endregion Methods
    }
}
