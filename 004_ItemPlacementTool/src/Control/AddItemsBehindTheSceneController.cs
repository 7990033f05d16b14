/*
 * Turns items staged in OnTheFlyController's static fields into saved configuration lines for one
 * form type and the current user. AddSystemLines gathers the staged system items, builds one
 * SystemLine per item with either pixel or relative placement, chosen by the base configuration,
 * and appends each line to the configuration. It then adds or updates the UDO entry and clears
 * every staged system field. AddUdfLines does the same for a single staged UDF item, which gets
 * the next suggested item UID. Callers must fill the OnTheFlyController fields before calling, and
 * after a save the consumed fields are null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ItemPlacementTool.Model;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;

namespace ItemPlacementTool.Control
{
    public class AddItemsBehindTheSceneController
    {
        /// <summary>
        /// Saves every staged system item as a system line. With nothing staged, it still adds or
        /// updates the configuration entry, just with no new lines.
        /// </summary>
        public void AddSystemLines(string formType)
        {
            bool isNew = false;
            // isNew is set by the lookup and decides at the end whether the configuration is added
            // as a new UDO entry or updated in place.
            IptConfiguration iptConfiguration = ConfigurationController.Instance.GetOrCreateConfigurationForFormTypeAndCurrentUser(formType, null, ref isNew);
            BaseConfiguration baseConfiguration = BaseConfigurationController.GetConfiguration();
            // The list holds only the data and label items, in an order that depends on the
            // placement type; the linked and choose buttons are appended after them. An unknown
            // placement type throws here, before anything is saved, so the switch below only meets
            // Pixel or RelativePlacement.
            List<FormItemInfo> formItemInfos = PrepareSystemLineInformation(baseConfiguration);
            if (OnTheFlyController.OnTheFlySystemItemLinkedButton != null)
            {
                formItemInfos.Add(OnTheFlyController.OnTheFlySystemItemLinkedButton);
            }

            if (OnTheFlyController.OnTheFlySystemItemChooseButton != null)
            {
                formItemInfos.Add(OnTheFlyController.OnTheFlySystemItemChooseButton);
            }

            foreach (FormItemInfo formItemInfo in formItemInfos)
            {
                // A value of -1 on the staged item means "not given", so the empty line keeps its
                // own default for that property.
                SystemLine systemLine = SystemLine.CreateEmptySystemLine();
                systemLine.Description = formItemInfo.Description;
                if (formItemInfo.FromPane != -1)
                {
                    systemLine.FromPane = formItemInfo.FromPane;
                }

                if (formItemInfo.ToPane != -1)
                {
                    systemLine.ToPane = formItemInfo.ToPane;
                }

                switch (baseConfiguration.DefaultPlacementType)
                {
                    case DefaultPlacementType.Pixel:
                        this.SetPixelPlacement(systemLine, formItemInfo);
                        break;
                    case DefaultPlacementType.RelativePlacement:
                        this.SetRelativePlacement(systemLine, formItemInfo);
                        break;
                }

                systemLine.Hide = formItemInfo.Hide;
                systemLine.ItemUid = formItemInfo.Uid;
                // Lines created while the client runs in Hebrew are stored right-justified.
                if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
                {
                    systemLine.RightJustified = true;
                }

                systemLine.Active = true;
                iptConfiguration.SystemLines.Add(systemLine);
            }

            // The save goes through the whole configuration, including any lines it already held,
            // not only the lines added here.
            if (isNew)
            {
                B1UserObject.AddUdoEntry(iptConfiguration);
            }
            else
            {
                B1UserObject.UpdateUdoEntry(iptConfiguration);
            }

            // The staged fields are cleared only after the save call returns, so a later call does
            // not add the same items again.
            OnTheFlyController.OnTheFlySystemItemChooseButton = null;
            OnTheFlyController.OnTheFlySystemItemData = null;
            OnTheFlyController.OnTheFlySystemItemLabel = null;
            OnTheFlyController.OnTheFlySystemItemLinkedButton = null;
        }

        /// <summary>
        /// Under Pixel the order is data then label; under RelativePlacement it is label then data.
        /// Null staged items are skipped, so the list may hold zero, one or two entries. Any other
        /// placement type throws ArgumentOutOfRangeException.
        /// </summary>
        private List<FormItemInfo> PrepareSystemLineInformation(BaseConfiguration baseConfiguration)
        {
            List<FormItemInfo> formItemInfos = new List<FormItemInfo>();
            switch (baseConfiguration.DefaultPlacementType)
            {
                case DefaultPlacementType.Pixel:
                    if (OnTheFlyController.OnTheFlySystemItemData != null)
                    {
                        formItemInfos.Add(OnTheFlyController.OnTheFlySystemItemData);
                    }

                    if (OnTheFlyController.OnTheFlySystemItemLabel != null)
                    {
                        formItemInfos.Add(OnTheFlyController.OnTheFlySystemItemLabel);
                    }

                    break;
                case DefaultPlacementType.RelativePlacement:
                    if (OnTheFlyController.OnTheFlySystemItemLabel != null)
                    {
                        formItemInfos.Add(OnTheFlyController.OnTheFlySystemItemLabel);
                    }

                    if (OnTheFlyController.OnTheFlySystemItemData != null)
                    {
                        formItemInfos.Add(OnTheFlyController.OnTheFlySystemItemData);
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return formItemInfos;
        }

        /// <summary>
        /// Copies the placement target and link from the staged item. A non-zero extra top offset
        /// is stored as a signed text offset, e.g. 4 becomes "+4". Extended edit items always take
        /// the item's height, even -1. Left/right placement also copies height and width when they
        /// are not -1. All four placement kinds get a spacing of 1, and other kinds keep the line's
        /// default.
        /// </summary>
        private void SetRelativePlacement(SystemLine systemLine, FormItemInfo itemInfo)
        {
            systemLine.PlacementType = itemInfo.PlacementType;
            systemLine.PlacementItem = itemInfo.PlacementItem;
            systemLine.LinkTo = itemInfo.LinkTo;
            if (itemInfo.PlacementItemAdditionalTopForLinkedButton != 0)
            {
                systemLine.Top = "+" + itemInfo.PlacementItemAdditionalTopForLinkedButton;
            }

            if (itemInfo.Type == SAPbouiCOM.BoFormItemTypes.it_EXTEDIT)
            {
                systemLine.Height = itemInfo.Height;
            }

            switch (itemInfo.PlacementType)
            {
                case PlacementType.PlaceRightTo:
                case PlacementType.PlaceLeftTo:
                    systemLine.PlacementSpacing = 1;
                    if (itemInfo.Height != -1)
                    {
                        systemLine.Height = itemInfo.Height;
                    }

                    if (itemInfo.Width != -1)
                    {
                        systemLine.Width = itemInfo.Width;
                    }

                    break;
                case PlacementType.PlaceBelow:
                case PlacementType.PlaceAbove:
                    systemLine.PlacementSpacing = 1;
                    break;
            }
        }

        /// <summary>
        /// Left and Top are stored as text, e.g. 120 becomes "120", while Height and Width stay
        /// integers. Each is copied only when it is not -1.
        /// </summary>
        private void SetPixelPlacement(SystemLine systemLine, FormItemInfo itemInfo)
        {
            systemLine.LinkTo = itemInfo.LinkTo;
            if (itemInfo.Left != -1)
            {
                systemLine.Left = itemInfo.Left.ToString();
            }

            if (itemInfo.Top != -1)
            {
                systemLine.Top = itemInfo.Top.ToString();
            }

            if (itemInfo.Height != -1)
            {
                systemLine.Height = itemInfo.Height;
            }

            if (itemInfo.Width != -1)
            {
                systemLine.Width = itemInfo.Width;
            }
        }

        /// <summary>
        /// Saves the single staged UDF item as a UDF line, if there is one. When nothing is staged,
        /// no line is added and no save happens.
        /// </summary>
        public void AddUdfLines(string formtype)
        {
            bool isNew = false;
            IptConfiguration iptConfiguration = ConfigurationController.Instance.GetOrCreateConfigurationForFormTypeAndCurrentUser(formtype, null, ref isNew);
            // The UID is suggested from the UIDs of the lines already present, so it differs from
            // them. It is computed even when no UDF item is staged.
            string itemUid = NewUdfItemController.GetNextSuggestedItemUid(iptConfiguration.UdfLines.Select(x => x.ItemUid));
            if (OnTheFlyController.OnTheFlyUdfItem != null)
            {
                UdfLine udfLine = UdfLine.CreateEmptyUdfLine();
                udfLine.ItemUid = itemUid;
                // A null, empty or whitespace description is stored as "UNKNOWN".
                udfLine.Description = string.IsNullOrWhiteSpace(OnTheFlyController.OnTheFlyUdfItem.Description) == false ? OnTheFlyController.OnTheFlyUdfItem.Description : "UNKNOWN";
                udfLine.Table = OnTheFlyController.OnTheFlyUdfItem.Table;
                udfLine.Field = OnTheFlyController.OnTheFlyUdfItem.Field;
                udfLine.Label = true;
                udfLine.Type = OnTheFlyController.OnTheFlyUdfItem.GetIptType();
                udfLine.Active = true;
                if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
                {
                    udfLine.RightJustified = true;
                }

                // Label width, panes and the pixel values below all use -1 to mean "keep the
                // line's default".
                int labelWidth = OnTheFlyController.OnTheFlyUdfItem.LabelWidth;
                if (labelWidth != -1)
                {
                    udfLine.LabelWidth = labelWidth;
                }

                int fromPane = OnTheFlyController.OnTheFlyUdfItem.FromPane;
                if (fromPane != -1)
                {
                    udfLine.FromPane = fromPane;
                }

                int toPane = OnTheFlyController.OnTheFlyUdfItem.ToPane;
                if (toPane != -1)
                {
                    udfLine.ToPane = toPane;
                }

                // The object type becomes both the choose-from-list source and the linked button,
                // but only when it is a key in the choose-from-list valid values. Otherwise both
                // stay at their defaults.
                string objectType = OnTheFlyController.Instance.GetObjectType();
                if (new ObjectTypeController().GetObjectTypesValidValues(ValidValuesDestination.ChooseFromList).ContainsKey(objectType))
                {
                    udfLine.ChooseFromListObjectType = objectType;
                    udfLine.LinkedButton = objectType;
                }

                // The base configuration is read again here. An unknown placement type throws
                // before the line is added, the staged item is cleared or anything is saved.
                switch (BaseConfigurationController.GetConfiguration().DefaultPlacementType)
                {
                    case DefaultPlacementType.Pixel:
                        udfLine.LinkTo = OnTheFlyController.OnTheFlyUdfItem.LinkTo;
                        if (OnTheFlyController.OnTheFlyUdfItem.Left != -1)
                        {
                            udfLine.Left = OnTheFlyController.OnTheFlyUdfItem.Left;
                        }

                        if (OnTheFlyController.OnTheFlyUdfItem.Top != -1)
                        {
                            udfLine.Top = OnTheFlyController.OnTheFlyUdfItem.Top;
                        }

                        if (OnTheFlyController.OnTheFlyUdfItem.Height != -1)
                        {
                            udfLine.Height = OnTheFlyController.OnTheFlyUdfItem.Height;
                        }

                        if (OnTheFlyController.OnTheFlyUdfItem.Width != -1)
                        {
                            udfLine.Width = OnTheFlyController.OnTheFlyUdfItem.Width;
                        }

                        break;
                    case DefaultPlacementType.RelativePlacement:
                        udfLine.PlacementType = OnTheFlyController.OnTheFlyUdfItem.PlacementType;
                        udfLine.PlacementItem = OnTheFlyController.OnTheFlyUdfItem.PlacementItem;
                        udfLine.LinkTo = OnTheFlyController.OnTheFlyUdfItem.LinkTo;
                        udfLine.PlacementLabel = OnTheFlyController.OnTheFlyUdfItem.PlacementLabel;
                        // Every one of the four placement kinds gets a spacing of 1, and any other
                        // kind keeps the default.
                        switch (OnTheFlyController.OnTheFlyUdfItem.PlacementType)
                        {
                            case PlacementType.PlaceRightTo:
                            case PlacementType.PlaceLeftTo:
                                udfLine.PlacementSpacing = 1;
                                break;
                            case PlacementType.PlaceBelow:
                            case PlacementType.PlaceAbove:
                                udfLine.PlacementSpacing = 1;
                                break;
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                iptConfiguration.UdfLines.Add(udfLine);
                // The staged item is cleared before the save, so it is gone even if the save
                // fails.
                OnTheFlyController.OnTheFlyUdfItem = null;
                if (isNew)
                {
                    B1UserObject.AddUdoEntry(iptConfiguration);
                }
                else
                {
                    B1UserObject.UpdateUdoEntry(iptConfiguration);
                }
            }
        }
    }
}
