/*
 * Watches form type "60422" and refreshes the report configurations cached by
 * ReportConfigurationController when item "1" is pressed in update mode while item "4" holds the
 * action table name.
 */
using B1Print.Control;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;

namespace B1Print.View
{
    public class TranslationForm : ModuleFormAdapter
	{
        public const string FormType = "60422";

		public TranslationForm(AddonData addonData) : base(addonData)
		{
            
		}

	    public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
            base.EventItem(pVal, eventForm);

		    if (pVal.FormTypeEx != FormType)
		    {
		        return;
		    }

            // The format yields "@BOY_85_ACTION". The check runs only in the After phase of the
            // press.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.After) && eventForm.Items["4"].ItemValue == string.Format("@{0}", "BOY_85_ACTION"))
            {
                ReportConfigurationController.RefreshCachedConfigurations();
            }
		}
	}
}
