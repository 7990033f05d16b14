/*
 * Handles clicks while an on-the-fly placement mode is active, using the clicked static label as
 * an anchor for pending item records held by OnTheFlyController. HandleItemEvent passes only
 * before-action clicks on the configured form type to CollectOnTheFlyData. That method reads the
 * label's position, size and panes, and the left and width of any item the label links to. It then
 * either positions a pending UDF item or moves a system item with its label, linked button and
 * choose button. Finally it cancels the click and asks the controller to save the configuration
 * for the form.
 */
using System;
using ItemPlacementTool.Control;
using ItemPlacementTool.Function.Interface;
using ItemPlacementTool.LRF;

namespace ItemPlacementTool.Function
{
    /// <summary>
    /// Singleton event handler: the constructor is private, so the only instance comes from the
    /// static Lazy field at the end of the class.
    /// </summary>
    public class OnTheFlyEventItem : IFunctionEventItem
    {
        private OnTheFlyEventItem()
        {
        }

        /// <summary>
        /// The lambda-based Lazy&lt;T&gt; builds the instance on first read in its default
        /// thread-safe mode, so every caller shares one object.
        /// </summary>
        public static OnTheFlyEventItem Instance
        {
            get { return Lazy.Value; }
        }

        public void HandleItemEvent(SBO.UI.Events.B1ItemEvent pVal, SBO.UI.B1Form eventForm, SBO.QuariFen.AddonData addonData)
        {
            if (Module.OnTheFly)
            {
                // Only before-action clicks are taken, which is what lets BubbleEvent be set to
                // false later to cancel the click; an empty ItemUID is skipped because the item is
                // looked up by that UID.
                if (pVal.FormTypeEx == Module.OnTheFlyFormType && pVal.EventType == SAPbouiCOM.BoEventTypes.et_CLICK && pVal.BeforeAction == true
                    && pVal.ItemUID != string.Empty)
                {
                    CollectOnTheFlyData(pVal, eventForm);
                }
            }
        }

        private static void CollectOnTheFlyData(SBO.UI.Events.B1ItemEvent pVal, SBO.UI.B1Form eventForm)
        {
            SBO.UI.FormItems.B1Item currenItem = eventForm.Items[pVal.ItemUID];

            // Only static labels are accepted as anchors; any other item type gets the status bar
            // warning at the end.
            if (currenItem.Type == SAPbouiCOM.BoFormItemTypes.it_STATIC)
            {
                // The configuration is read once per click, and its DefaultPlacementType decides
                // between absolute pixel coordinates and relative anchoring below.
                Model.BaseConfiguration baseConfig = BaseConfigurationController.GetConfiguration();
                
                string uid = currenItem.UniqueID;
                int width = currenItem.Width;
                int height = currenItem.Height;
                int left = currenItem.Left;
                int top = currenItem.Top;
                int fromPane = currenItem.FromPane;
                int toPane = currenItem.ToPane;

                // A value of -1 means the clicked label links to no item, and later branches test
                // for it. For a UDF placed in pixel mode it is copied straight into Width.
                int lblWidth = -1;
                int lblLeft = -1;
                string messageUid = string.Empty;

                // This stays PixelPlacement unless the MoveField branch sees Above or Below, and
                // only the system item label record reads it.
                Model.PlacementType lblPlacement = Model.PlacementType.PixelPlacement;
                
                // When the label's LinkTo names another item, that item's width, left and UID are
                // kept so the placed records can line up with it.
                if (currenItem.InnerItem.LinkTo != string.Empty)
                {
                    var lblItem = eventForm.Items[currenItem.InnerItem.LinkTo];
                    lblWidth = lblItem.Width;
                    lblLeft = lblItem.Left;

                    messageUid = lblItem.UniqueID;
                }

                switch (Module.OnTheFlyType)
                {
                    case Model.OnTheFlyType.AddUdfField:
                        // A null pending UDF record means there is nothing to place, so the user
                        // is asked to retry and the method returns before cancelling the click or
                        // saving.
                        Model.FormItemInfo udfInfo = OnTheFlyController.OnTheFlyUdfItem;

                        if (udfInfo == null)
                        {
                            SBO.UI.Notification.MessageBox("Could not make placement at this time. Please try again");
                            return;
                        }


                        // Pixel mode writes absolute coordinates with a one-pixel gap. For a label
                        // at top 100 and height 14, a UDF of height 14 goes to 85 above or 115
                        // below.
                        if (baseConfig.DefaultPlacementType == Model.DefaultPlacementType.Pixel)
                        {
                            udfInfo.LabelWidth = currenItem.Width;

                            udfInfo.Left = left;

                            switch (Module.OnTheFlyPlacementType)
                            {
                                case Model.OnTheFlyPlacementType.Above:
                                    udfInfo.Top = (top - 1) - udfInfo.Height;
                                    break;
                                case Model.OnTheFlyPlacementType.Below:
                                    udfInfo.Top = top + height + 1;
                                    break;
                            }
                            
                            udfInfo.Width = lblWidth;

                            udfInfo.FromPane = fromPane;
                            udfInfo.ToPane = toPane;

                            udfInfo.LinkTo = uid;
                        }
                        else
                        {
                            // In relative mode LabelWidth is -1 and the position comes from
                            // PlacementItem and PlacementType instead of Top and Left.
                            udfInfo.LabelWidth = -1;
                            
                            udfInfo.PlacementItem = uid;
                            
                            udfInfo.LinkTo = uid;

                            // When the label links to an item, that item becomes the placement
                            // anchor and the clicked label moves to PlacementLabel. LinkTo stays
                            // the clicked label.
                            if (!String.IsNullOrEmpty(messageUid))
                            {
                                udfInfo.PlacementLabel = uid;
                                udfInfo.PlacementItem = messageUid;
                            }
                            
                            switch (Module.OnTheFlyPlacementType)
                            {
                                case Model.OnTheFlyPlacementType.Above:
                                    udfInfo.PlacementType = Model.PlacementType.PlaceAbove;
                                    break;
                                case Model.OnTheFlyPlacementType.Below:
                                    udfInfo.PlacementType = Model.PlacementType.PlaceBelow;
                                    break;
                            }

                            udfInfo.FromPane = fromPane;
                            udfInfo.ToPane = toPane;
                        }


                        break;
                    case Model.OnTheFlyType.MoveField:
                        
                        // newTop stays 0 if the placement type is neither Above nor Below.
                        int newTop = 0;

                        Model.FormItemInfo systemItemInfo = OnTheFlyController.OnTheFlySystemItemData;

                        // The system item data may be absent when only a label or button record
                        // is pending, so it is anchored to the clicked label only when present.
                        if (systemItemInfo != null)
                        {
                            systemItemInfo.PlacementItem = uid;
                            systemItemInfo.LinkTo = uid;
                        }
                        
                        
                        switch (Module.OnTheFlyPlacementType)
                        {
                            case Model.OnTheFlyPlacementType.Above:
                                // With no system item record, the height term is 0, so label and
                                // buttons go one pixel above the clicked label's top.
                                newTop = (top - 1) - (systemItemInfo != null ? systemItemInfo.Height : 0);
                                if (systemItemInfo != null)
                                    systemItemInfo.PlacementType = Model.PlacementType.PlaceAbove;
                                lblPlacement = Model.PlacementType.PlaceAbove;

                                break;
                            case Model.OnTheFlyPlacementType.Below:
                                newTop = top + height + 1;
                                if (systemItemInfo != null)
                                    systemItemInfo.PlacementType = Model.PlacementType.PlaceBelow;
                                lblPlacement = Model.PlacementType.PlaceBelow;

                                break;
                        }


                        if (systemItemInfo != null)
                        {
                            systemItemInfo.FromPane = fromPane;
                            systemItemInfo.ToPane = toPane;

                            // The item aligns with the linked item's left, or else starts at the
                            // clicked label's right edge: left 10 and width 80 gives 90.
                            if (lblLeft != -1)
                            {
                                systemItemInfo.Left = lblLeft;
                            }
                            else
                            {
                                systemItemInfo.Left = left + width;
                            }

                            systemItemInfo.Top = newTop;

                            // Width is changed only when a linked item exists; otherwise the
                            // record keeps its own width.
                            if (lblWidth != -1)
                            {
                                systemItemInfo.Width = lblWidth;
                            }
                        }

                        // The label record takes the clicked label's left and width and shares
                        // newTop with the system item.
                        Model.FormItemInfo systemItemLabelInfo = OnTheFlyController.OnTheFlySystemItemLabel;
                        
                        if (systemItemLabelInfo != null)
                        {
                            
                            systemItemLabelInfo.FromPane = fromPane;
                            systemItemLabelInfo.ToPane = toPane;

                            systemItemLabelInfo.Top = newTop;
                            systemItemLabelInfo.Left = left;

                            systemItemLabelInfo.Width = width;

                            systemItemLabelInfo.PlacementType = lblPlacement;

                            systemItemLabelInfo.PlacementItem = uid;
                            if (systemItemInfo != null)
                                systemItemLabelInfo.LinkTo = systemItemInfo.Uid;

                            // With a linked item, the system item is anchored to that item while
                            // staying linked to the clicked label. This replaces the PlacementItem
                            // set earlier.
                            if (!String.IsNullOrEmpty(messageUid) && systemItemInfo != null)
                            {
                                systemItemInfo.PlacementItem = messageUid;
                                systemItemInfo.LinkTo = uid;
                            }
                        }
                        else if(baseConfig.DefaultPlacementType == Model.DefaultPlacementType.RelativePlacement && systemItemInfo != null)
                        {
                            // In relative mode with no label record, the system item takes over
                            // the clicked label's width.
                            systemItemInfo.Width = width;
                        }
                        
                        Model.FormItemInfo systemItemLinkedButtonInfo = OnTheFlyController.OnTheFlySystemItemLinkedButton;
                        
                        if (systemItemLinkedButtonInfo != null)
                        {
                            systemItemLinkedButtonInfo.FromPane = fromPane;
                            systemItemLinkedButtonInfo.ToPane = toPane;

                            // The linked button sits two pixels below the shared top, and the
                            // extra one-pixel offset is recorded for relative placement.
                            systemItemLinkedButtonInfo.Top = newTop + 2;
                            systemItemLinkedButtonInfo.PlacementItemAdditionalTopForLinkedButton = 1;
                            
                            // Outside Hebrew the button goes to the left of the system item with a
                            // one-pixel gap: item left 200 and button width 12 give 187. In Hebrew
                            // it goes to the right of the item's right edge plus one.
                            if (SBO.QuariFen.Addon.CurrentRunningLanguage != SAPbouiCOM.BoLanguages.ln_Hebrew)
                            {
                                if (systemItemInfo != null)
                                {
                                    systemItemLinkedButtonInfo.Left = systemItemInfo.Left - systemItemLinkedButtonInfo.Width - 1;

                                    systemItemLinkedButtonInfo.PlacementType = Model.PlacementType.PlaceLeftTo;
                                    systemItemLinkedButtonInfo.PlacementItem = systemItemInfo.Uid;
                                    systemItemLinkedButtonInfo.LinkTo = systemItemInfo.Uid;
                                }
                            }
                            else if(systemItemInfo != null)
                            {
                                systemItemLinkedButtonInfo.Left = systemItemInfo.Left + systemItemInfo.Width + 1;

                                systemItemLinkedButtonInfo.PlacementType = Model.PlacementType.PlaceRightTo;
                                systemItemLinkedButtonInfo.PlacementItem = systemItemInfo.Uid;
                                systemItemLinkedButtonInfo.LinkTo = systemItemInfo.Uid;
                            }

                            // Without a system item record, the button links to the label record
                            // instead and keeps its existing left and placement type.
                            if (systemItemInfo == null && systemItemLabelInfo != null)
                            {
                                systemItemLinkedButtonInfo.LinkTo = systemItemLabelInfo.Uid;
                            }

                            if (systemItemLabelInfo != null)
                            {
                                // The label record is narrowed by the button's width, for example
                                // 80 - 12 = 68. This runs after the label width was set to the
                                // clicked label's width.
                                systemItemLabelInfo.Width -= systemItemLinkedButtonInfo.Width;
                            }
                        }
                        
                        Model.FormItemInfo systemItemChooseButton = OnTheFlyController.OnTheFlySystemItemChooseButton;

                        if (systemItemChooseButton != null)
                        {
                            systemItemChooseButton.FromPane = fromPane;
                            systemItemChooseButton.ToPane = toPane;

                            // Unlike the linked button, the choose button uses newTop with no
                            // offset.
                            systemItemChooseButton.Top = newTop;

                            // The choose button mirrors the linked button: right of the item with
                            // no gap outside Hebrew (left 200 plus width 100 gives 300), left of
                            // it in Hebrew. It is untouched when no system item record exists.
                            if (SBO.QuariFen.Addon.CurrentRunningLanguage != SAPbouiCOM.BoLanguages.ln_Hebrew)
                            {
                                if (systemItemInfo != null)
                                {
                                    systemItemChooseButton.Left = systemItemInfo.Left + systemItemInfo.Width;

                                    systemItemChooseButton.PlacementType = Model.PlacementType.PlaceRightTo;
                                    systemItemChooseButton.PlacementItem = systemItemInfo.Uid;
                                    systemItemChooseButton.LinkTo = systemItemInfo.Uid;
                                }
                            }
                            else if(systemItemInfo != null)
                            {
                                systemItemChooseButton.Left = systemItemInfo.Left - systemItemChooseButton.Width;

                                systemItemChooseButton.PlacementType = Model.PlacementType.PlaceLeftTo;
                                systemItemChooseButton.PlacementItem = systemItemInfo.Uid;
                                systemItemChooseButton.LinkTo = systemItemInfo.Uid;
                            }
                        }

                        break;
                }

                // Cancelling the click stops the form from acting on it. Saving then runs for
                // MoveField even when every pending record was null.
                pVal.BubbleEvent = false;
                OnTheFlyController.Instance.SaveOnTheFlyConfiguration(eventForm);
            }
            else
            {
                // Non-static items are rejected here, and nothing is changed or saved.
                SBO.UI.Notification.StatusbarWarning(Translation.YouCanOnlyPlaceSomethingAboveOrBelowLabels);
            }
        }

        private static readonly Lazy<OnTheFlyEventItem>
           Lazy = new Lazy<OnTheFlyEventItem>(() => new OnTheFlyEventItem());
    }
}
