using SAPbouiCOM;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanWhatIfRec
    {
        /// <summary>
        /// Closing with unsaved changes (add or update mode) asks the user first; answering No
        /// sets BubbleEvent to false, which cancels the close.
        /// </summary>
        private void HandleFormCloseEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            if (_form.Mode == BoFormMode.fm_UPDATE_MODE || _form.Mode == BoFormMode.fm_ADD_MODE)
            {
                if (_sboApplication.MessageBox("Changes will cause the data to be deleted. Continue?", 1, "Yes", "No") != 1)
                {
                    BubbleEvent = false;
                    return;
                }
            }
            // An empty message with status type -1 clears the status bar.
            _calsaZo.UpdateStatus("", (BoStatusBarMessageType)(-1));
        }
    }
}
