/*
 * Adds the remove button to the special tab and, when it is pressed, invokes the delegate supplied
 * by the owning form, so the removal logic itself stays in the form.
 */
using System;
using MasterDataManager.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.ItemGroupMasterDataManager.View
{
    public class SpecialTabUserControl : B1UserControl
    {
        private struct Button
        {
            public const string RemoveSelectedItemGroups = "BOY_U3_B1";
        }

        private readonly Action _remove;
       
        public SpecialTabUserControl(B1Form form, Action remove)
            : base(form)
        {
            _remove = remove;

        }

        public override void Design(B1UserControlPlacement placement)
        {

            // The button is added to the pane given in the placement, so it shows only while that
            // tab is selected.
            B1Button b1ButtonRemoveSelectedItemGroups = Form.Buttons.AddToPane(placement.Panelevel, Button.RemoveSelectedItemGroups, Translation.RemoveSelectedItemGroups, 500);

            PlaceFirstItem(b1ButtonRemoveSelectedItemGroups, placement);

        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.IsItemPressed(Button.RemoveSelectedItemGroups))
            {
                _remove.Invoke();
            }
        }
    }
}
