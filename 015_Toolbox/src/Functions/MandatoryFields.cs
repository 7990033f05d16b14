/*
 * Checks a save on form type "134" in add or update mode and, depending on configuration, blocks
 * or questions it when there are no contact persons, no bill-to addresses or no ship-to addresses.
 * SetupEventFilter requests item-pressed events for button "1" when at least one check is enabled.
 * HandleItemEvent then runs the enabled validators in this order: contact person, bill-to,
 * ship-to. Each validator acts only while pVal.BubbleEvent is still true, so once one of them
 * cancels the save, the later ones neither show an error nor ask. A type of "E" shows an error and
 * cancels. A type of "W" asks the user and cancels if they decline. Any other value lets the save
 * go ahead.
 */
using System;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    internal class MandatoryFields : IFunction, IFunctionItemEvent
    {
        /// <summary>
        /// This is a single lazily created instance, reached only through Instance because the
        /// constructor is private.
        /// </summary>
        private static readonly Lazy<MandatoryFields> Lazy = new Lazy<MandatoryFields>(() => new MandatoryFields());

        public static MandatoryFields Instance
        {
            get { return Lazy.Value; }
        }

        private MandatoryFields()
        {
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseMandatoryContactPerson || config.BusinessPartner.UseMandatoryBillTo ||
                config.BusinessPartner.UseMandatoryShipTo)
            {
                eventFilter.Add(B1EventTypes.ET_ITEM_PRESSED,
                    new B1EventFilterForm("134",
                        new B1EventFilterItem("1")));
            }
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (pVal.FormTypeEx == "134")
            {
                // Only the before-action phase of button "1" in add or update mode counts, so the
                // save can still be stopped by setting BubbleEvent to false.
                if (pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_ADD_MODE, EventState.ES_BEFORE_ACTION) ||
                    pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_UPDATE_MODE, EventState.ES_BEFORE_ACTION))
                {
                    if (config.BusinessPartner.UseMandatoryContactPerson)
                    {
                        ValidateContactPerson(pVal, eventForm, config);
                    }
                    if (config.BusinessPartner.UseMandatoryBillTo)
                    {
                        ValidateBillTo(pVal, eventForm, config);
                    }
                    if (config.BusinessPartner.UseMandatoryShipTo)
                    {
                        ValidateShipTo(pVal, eventForm, config);
                    }
                }
            }
        }

        private void ValidateContactPerson(B1ItemEvent pVal, B1Form eventForm, Config config)
        {
            // A contact matrix with one row or fewer counts as having no contact person. Example:
            // RowCount 1 triggers the rule, RowCount 2 passes.
            if (eventForm.Matrixes[Matrix.Contact].RowCount <= 1 && pVal.BubbleEvent)
            {
                switch (config.BusinessPartner.MandatoryContactPersonType)
                {
                    case "E":
                        Notification.StatusbarError(Translation.ContactPersonIsMandatory);
                        pVal.BubbleEvent = false;
                        break;
                    case "W":
                        // Prompt returning false (the user declines) cancels the save; accepting
                        // lets it continue.
                        if (!Notification.Prompt(Translation.ContactPersonHasNotNeenSet))
                        {
                            pVal.BubbleEvent = false;
                        }
                        break;
                }
            }
        }

        private void ValidateShipTo(B1ItemEvent pVal, B1Form eventForm, Config config)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Addresses];
            int shipToCount = 0;
            // Rows are counted from 1 to VisualRowCount inclusive, and a row counts as ship-to
            // when column "53" holds "S".
            for (int row = 1; row <= matrix.VisualRowCount; row++)
            {
                if (matrix.Columns["53"].GetValueAsString(row) == "S")
                {
                    shipToCount++;
                }
            }
            // Up to two ship-to rows still count as missing. Example: shipToCount 2 triggers the
            // rule, while 3 passes.
            if (shipToCount <= 2 && pVal.BubbleEvent)
            {
                switch (config.BusinessPartner.MandatoryShipToType)
                {
                    case "E":
                        Notification.StatusbarError(Translation.ShipToAddressIsMandatory);
                        pVal.BubbleEvent = false;
                        break;
                    case "W":
                        if (!Notification.Prompt(Translation.ShipToAddressHasNotBeenSet))
                        {
                            pVal.BubbleEvent = false;
                        }
                        break;
                }
            }
        }

        private void ValidateBillTo(B1ItemEvent pVal, B1Form eventForm, Config config)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Addresses];

            int billToCount = 0;
            for (int row = 1; row <= matrix.VisualRowCount; row++)
            {
                // Bill-to rows are the rows whose column "53" holds "B", counted over the same
                // rows as ship-to.
                if (matrix.Columns["53"].GetValueAsString(row) == "B")
                {
                    billToCount++;
                }
            }
            // The same threshold as ship-to applies: a count of 0, 1 or 2 triggers the configured
            // action.
            if (billToCount <= 2 && pVal.BubbleEvent)
            {
                switch (config.BusinessPartner.MandatoryBillToType)
                {
                    case "E":
                        Notification.StatusbarError(Translation.BillToAddressIsMandatory);
                        pVal.BubbleEvent = false;
                        break;
                    case "W":
                        if (!Notification.Prompt(Translation.BillToAddressHasNotBeenSet))
                        {
                            pVal.BubbleEvent = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// These are the item IDs of the two matrices read by the validators.
        /// </summary>
        private struct Matrix
        {
            public const string Contact = "112";
            public const string Addresses = "69";
        }
    }
}
