/*
 * Once a data update on a business partner form ("134") or an item form ("150") succeeds, checks
 * whether the code in edit "5" is still active, using MasterDataLogic. For an inactive code,
 * ReleatedEntriesController fetches the open entries for that code and object type: "2" for form
 * 134 and "4" for form 150. If there are any, an OpenRelatedItemAndBpEntries window is created to
 * show them. Each form type is controlled by its own config flag.
 */
using System;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Control;
using Toolbox.Model;
using Toolbox.View;

namespace Toolbox.Functions
{
    public class RelatedEntries : IFunction, IFunctionFormDataEvent
    {
        private static readonly Lazy<RelatedEntries> Lazy = new Lazy<RelatedEntries>(() => new RelatedEntries());

        public static RelatedEntries Instance
        {
            get { return Lazy.Value; }
        }

        private RelatedEntries()
        {
        }

        /// <summary>
        /// Each form type is added to the filter only if its own flag is set, and
        /// HandleFormDataEvent checks the same flags again per form type.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.ShowOpenRelatedEntries)
            {
                eventFilter.Add(B1EventTypes.ET_FORM_DATA_UPDATE, new B1EventFilterForm("134"));
            }

            if (config.Items.ShowOpenRelatedEntries)
            {
                eventFilter.Add(B1EventTypes.ET_FORM_DATA_UPDATE, new B1EventFilterForm("150"));
            }
        }

        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Only a successful data update is handled, so a failed save never looks up open
            // entries.
            if (pVal.ActionSuccess && pVal.IsDataUpdate())
            {
                switch (eventForm.TypeEx)
                {
                    case "134":
                        if (!config.BusinessPartner.ShowOpenRelatedEntries) break;
                        string bpCode = eventForm.EditTexts["5"].ValueAsString;
                        HandleRelatedOpenEntries(MasterDataLogic.IsBusinessPartnerActive(bpCode), bpCode, "2");
                        break;
                    case "150":
                        if (!config.Items.ShowOpenRelatedEntries) break;
                        string itemCode = eventForm.EditTexts["5"].ValueAsString;
                        HandleRelatedOpenEntries(MasterDataLogic.IsItemActive(itemCode), itemCode, "4");
                        break;
                }
            }
        }

        /// <summary>
        /// Active codes return straight away, and nothing happens when the list is empty. The
        /// window object is only constructed and not kept.
        /// </summary>
        private void HandleRelatedOpenEntries(bool active, string code, string objectType)
        {
            if (!active)
            {
                var openEntries = ReleatedEntriesController.Instance.GetOpenEntries(code, objectType);
                if (openEntries.Count > 0)
                {
                    new OpenRelatedItemAndBpEntries(openEntries);
                }
            }
        }
    }
}
