/*
 * Collects data about one form item chosen by the user into static slots, then turns that data
 * into placement configuration rows. OnTheFlySetupConfiguration reads the item named by
 * OntheFlyItemUid. It builds a description and fills the slots through FindDataForItem,
 * FindDataForDirectLinkItem and FindDataForLinkedItems. It then either waits for the user to
 * choose a target (add or move) or saves straight away (hide). SaveOnTheFlyConfiguration switches
 * the mode off and either writes rows behind the scenes or opens the configuration form.
 * AddSystemData and AddUdfData read the slots into matrix data sources and reset them, so setup
 * has to run before either one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;

using ItemPlacementTool.LRF;
using ItemPlacementTool.Model;
using ItemPlacementTool.View;

using SBO.QuariFen;
using SBO.UI;
using SBO.UI.FormItems;

using SAPbouiCOM;

using Shared.Control;
using Shared.Model;

namespace ItemPlacementTool.Control
{
    public sealed partial class OnTheFlyController
    {
        /// <summary>
        /// The single shared instance is created on first access through Lazy&lt;T&gt;, which by
        /// default builds it once even when threads race.
        /// </summary>
        public static OnTheFlyController Instance
        {
            get { return Lazy.Value; }
        }

        /// <summary>
        /// UID of the item that setup examines; while it equals string.Empty, setup collects no
        /// item data and only resolves the form type and mode.
        /// </summary>
        public static string OntheFlyItemUid = string.Empty;

        /// <summary>
        /// These five static slots carry the collected items from setup to the Add methods. Each
        /// slot holds at most one item, and a later find overwrites an earlier one.
        /// </summary>
        public static FormItemInfo OnTheFlySystemItemLabel;

        public static FormItemInfo OnTheFlySystemItemData;

        public static FormItemInfo OnTheFlySystemItemLinkedButton;

        public static FormItemInfo OnTheFlySystemItemChooseButton;

        /// <summary>
        /// Filled only in AddUdfField mode, and only for item types that can carry a data binding;
        /// AddUdfData does nothing while it is null.
        /// </summary>
        public static FormItemInfo OnTheFlyUdfItem;

        private static readonly Lazy<OnTheFlyController> Lazy = new Lazy<OnTheFlyController>(() => new OnTheFlyController());

        /// <summary>
        /// Built once with the singleton; AddDataBehindTheScenes uses it only in relative placement
        /// mode.
        /// </summary>
        private readonly AddItemsBehindTheSceneController _behindTheSceneController;

        private OnTheFlyController()
        {
            _behindTheSceneController = new AddItemsBehindTheSceneController();
        }

        /// <summary>
        /// Builds one FormItemInfo for each item found by OnTheFlyFindDescriptionForItem. Only
        /// labels, linked buttons and buttons are stored, so items of other types are built and
        /// dropped. With several items of one type, the last one wins. AddUdfField has no case
        /// here, so it stores nothing.
        /// </summary>
        private void FindDataForLinkedItems(B1Form parentForm, OnTheFlyType type, IEnumerable<XmlItemInfo> linkedItems, string description)
        {
            foreach (var linkedItem in linkedItems)
            {
                var item = new FormItemInfo();
                if (linkedItem.Type == BoFormItemTypes.it_STATIC)
                {
                    // A label is described by its own caption, so caption "Customer" gives
                    // "Customer (Label)"; other types share the passed description with "
                    // (LinkedButton)" appended.
                    item.Description = parentForm.StaticTexts[linkedItem.UniqueId].Caption + @" (Label)";
                }
                else
                {
                    item.Description = description + @" (LinkedButton)";
                }
                item.Height = linkedItem.Height;
                item.Uid = linkedItem.UniqueId;
                item.Type = linkedItem.Type;
                // Hiding marks the item hidden and writes the same pane value to both pane fields;
                // moving copies the current left, top and width so they can be written as
                // coordinates later.
                switch (type)
                {
                    case OnTheFlyType.HideField:
                        item.Hide = true;
                        item.FromPane = 999;
                        item.ToPane = 999;
                        if (linkedItem.Type == BoFormItemTypes.it_STATIC)
                        {
                            OnTheFlySystemItemLabel = item;
                        }
                        else if (linkedItem.Type == BoFormItemTypes.it_LINKED_BUTTON)
                        {
                            OnTheFlySystemItemLinkedButton = item;
                        }
                        else if (linkedItem.Type == BoFormItemTypes.it_BUTTON)
                        {
                            OnTheFlySystemItemChooseButton = item;
                        }
                        break;
                    case OnTheFlyType.MoveField:
                        item.Left = linkedItem.Left;
                        item.Top = linkedItem.Top;
                        item.Width = linkedItem.Width;
                        if (linkedItem.Type == BoFormItemTypes.it_STATIC)
                        {
                            OnTheFlySystemItemLabel = item;
                        }
                        else if (linkedItem.Type == BoFormItemTypes.it_LINKED_BUTTON)
                        {
                            OnTheFlySystemItemLinkedButton = item;
                        }
                        else if (linkedItem.Type == BoFormItemTypes.it_BUTTON)
                        {
                            OnTheFlySystemItemChooseButton = item;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the table and field the item is bound to into the item data (empty when the item
        /// is not bound). Written for the build: the method was missing.
        /// </summary>
        private static void OnTheFlyFindFieldAndTableLinkedToItem(B1Item itm, FormItemInfo item)
        {
            // Only edit, combo box, check box and picture specifics are inspected; any other type
            // leaves dataBind null.
            DataBind dataBind = null;
            var specific = itm.InnerItem.Specific;
            if (specific is EditText) dataBind = ((EditText)specific).DataBind;
            else if (specific is ComboBox) dataBind = ((ComboBox)specific).DataBind;
            else if (specific is CheckBox) dataBind = ((CheckBox)specific).DataBind;
            else if (specific is PictureBox) dataBind = ((PictureBox)specific).DataBind;

            // Table and field stay empty both for a missing binding and for a binding whose
            // DataBound flag is false.
            item.Table = dataBind != null && dataBind.DataBound ? dataBind.TableName : string.Empty;
            item.Field = dataBind != null && dataBind.DataBound ? dataBind.Alias : string.Empty;
        }

        /// <summary>
        /// Records the selected item itself. In AddUdfField mode only check boxes, edits, extended
        /// edits, combo boxes and pictures are kept, together with their binding; any other type
        /// leaves OnTheFlyUdfItem as it was. Hide and move put the item into the data slot.
        /// </summary>
        private void FindDataForItem(B1Form parentForm, OnTheFlyType type, B1Item itm, string description)
        {
            var item = new FormItemInfo();
            if (itm.Type == BoFormItemTypes.it_STATIC)
            {
                item.Description = parentForm.StaticTexts[itm.UniqueID].Caption + @" (Label)";
            }
            else
            {
                item.Description = description;
            }
            item.Height = itm.Height;
            item.Uid = itm.UniqueID;
            item.Type = itm.Type;
            switch (type)
            {
                case OnTheFlyType.AddUdfField:
                    // An item outside this type list is described but never stored, so AddUdfData
                    // writes no row for it.
                    if (itm.Type == BoFormItemTypes.it_CHECK_BOX ||
                        itm.Type == BoFormItemTypes.it_EDIT ||
                        itm.Type == BoFormItemTypes.it_EXTEDIT ||

                        itm.Type == BoFormItemTypes.it_COMBO_BOX ||
                        itm.Type == BoFormItemTypes.it_PICTURE
                        )
                    {
                        OnTheFlyFindFieldAndTableLinkedToItem(itm, item);
                        OnTheFlyUdfItem = item;
                    }
                    break;
                case OnTheFlyType.HideField:
                    item.Hide = true;
                    item.FromPane = 999;
                    item.ToPane = 999;
                    OnTheFlySystemItemData = item;
                    break;
                case OnTheFlyType.MoveField:
                    item.Left = itm.Left;
                    item.Top = itm.Top;
                    item.Width = itm.Width;
                    OnTheFlySystemItemData = item;
                    break;
            }
        }

        /// <summary>
        /// Follows the selected item's LinkTo, and one further LinkTo when the first target is a
        /// linked button. The target is accepted only when it is visible and its Top lies within 5
        /// of the selected item's Top: 100 and 104 differ by 4 and pass, while 100 and 107 fail.
        /// </summary>
        private void FindDataForDirectLinkItem(B1Form parentForm, OnTheFlyType type, B1Item itm, string description)
        {
            // An empty LinkTo means the item links to nothing, so nothing is recorded.
            if (itm.InnerItem.LinkTo != string.Empty)
            {
                var tempData = parentForm.Items[itm.InnerItem.LinkTo];

                if (tempData.Type == BoFormItemTypes.it_LINKED_BUTTON)
                {
                    // Only one extra hop is taken; a chain of two linked buttons stops at the
                    // second one.
                    tempData = parentForm.Items[tempData.InnerItem.LinkTo];
                }

                if (tempData.Visible &&
                    Math.Abs(tempData.Top - itm.InnerItem.Top) <= 5
                    )
                {
                    var item = new FormItemInfo();
                    if (itm.Type == BoFormItemTypes.it_STATIC)
                    {
                        // The description comes from the selected item's caption, while height,
                        // UID and type come from the linked target.
                        item.Description = parentForm.StaticTexts[itm.UniqueID].Caption + @" (Choose Button)";
                    }
                    else
                    {
                        item.Description = description;
                    }
                    item.Height = tempData.Height;
                    item.Uid = tempData.UniqueID;
                    item.Type = tempData.Type;
                    switch (type)
                    {
                        // In AddUdfField mode a qualifying target overwrites the UDF item that
                        // FindDataForItem stored for the selected item.
                        case OnTheFlyType.AddUdfField:
                            if (tempData.Type == BoFormItemTypes.it_CHECK_BOX ||
                                tempData.Type == BoFormItemTypes.it_EDIT ||
                                tempData.Type == BoFormItemTypes.it_EXTEDIT ||

                                tempData.Type == BoFormItemTypes.it_COMBO_BOX ||
                                tempData.Type == BoFormItemTypes.it_PICTURE
                                )
                            {
                                OnTheFlyFindFieldAndTableLinkedToItem(tempData, item);
                                OnTheFlyUdfItem = item;
                            }
                            break;
                        case OnTheFlyType.HideField:
                            item.Hide = true;
                            item.FromPane = 999;
                            item.ToPane = 999;
                            // Hide and move store the target in the choose-button slot, which
                            // FindDataForLinkedItems can still overwrite when it later finds a
                            // button.
                            OnTheFlySystemItemChooseButton = item;
                            break;
                        case OnTheFlyType.MoveField:
                            item.Left = tempData.Left;
                            item.Top = tempData.Top;
                            item.Width = tempData.Width;
                            OnTheFlySystemItemChooseButton = item;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a caption-based description for buttons, folders, check boxes and option
        /// buttons, with "&amp;" removed, so "&amp;Add" becomes "Add". For other types it scans the
        /// form's visible items for those linking to the source item on the same row (Top within
        /// 5). It adds each of them to linkedItems and takes the caption of a matching label. A
        /// null sourceItem returns the passed description unchanged.
        /// </summary>
        private string OnTheFlyFindDescriptionForItem(B1Form parentForm, string description, B1Item sourceItem, List<XmlItemInfo> linkedItems)
        {
            // A null list is replaced only inside this method, so the caller does not get the
            // matches; the caller in this file always passes a list.
            if (linkedItems == null)
            {
                linkedItems = new List<XmlItemInfo>();
            }
            if (sourceItem != null)
            {
                switch (sourceItem.Type)
                {
                    case BoFormItemTypes.it_BUTTON:
                        var tempDescription = parentForm.Buttons[sourceItem.UniqueID].Caption;
                        // A button with an empty caption keeps the description that was passed in.
                        if (!string.IsNullOrEmpty(tempDescription))
                        {
                            description = tempDescription.Replace(@"&", string.Empty);
                        }
                        break;
                    case BoFormItemTypes.it_FOLDER:
                        description = parentForm.Folders[sourceItem.UniqueID].Caption.Replace(@"&", string.Empty);
                        break;
                    case BoFormItemTypes.it_CHECK_BOX:
                        description = parentForm.CheckBoxes[sourceItem.UniqueID].Caption.Replace(@"&", string.Empty);
                        break;
                    case BoFormItemTypes.it_OPTION_BUTTON:
                        description = parentForm.OptionBtns[sourceItem.UniqueID].Caption.Replace(@"&", string.Empty);
                        break;
                    default:

                        // Only visible items are considered, so hidden labels never supply the
                        // description.
                        foreach (XmlItemInfo itm in XmlItemController.GetAllItems(parentForm).Where(x => x.Visible == true))
                        {
                            if (itm.Type == BoFormItemTypes.it_STATIC)
                            {
                                if (itm.LinkTo == sourceItem.UniqueID)
                                {
                                    if (Math.Abs(itm.Top - sourceItem.Top) <= 5)
                                    {
                                        // When several labels match, the caption of the last one
                                        // in enumeration order is used.
                                        description = itm.Caption;
                                        linkedItems.Add(itm);
                                    }
                                }
                            }
                            else
                            {
                                if (itm.LinkTo == sourceItem.UniqueID)
                                {
                                    if (Math.Abs(itm.Top - sourceItem.Top) <= 5)
                                    {
                                        linkedItems.Add(itm);
                                    }
                                }
                            }
                        }
                        break;
                }
            }

            return description;
        }

        /// <summary>
        /// Gathers the non-null system slots in a fixed order and appends one data source row for
        /// each. In pixel mode the data item comes before its label; in relative mode the label
        /// comes first. The linked button and the choose button follow in both modes. An unknown
        /// placement type throws before any row is inserted.
        /// </summary>
        public void AddSystemData(B1Matrix systemMatrix, B1DBDatasource systemLines)
        {
            var systemLinesToAdd = new List<FormItemInfo>();
            var placementType = BaseConfigurationController.GetConfiguration().DefaultPlacementType;
            switch (placementType)
            {
                case DefaultPlacementType.Pixel:
                    if (OnTheFlySystemItemData != null)
                    {
                        systemLinesToAdd.Add(OnTheFlySystemItemData);
                    }
                    if (OnTheFlySystemItemLabel != null)
                    {
                        systemLinesToAdd.Add(OnTheFlySystemItemLabel);
                    }
                    break;
                case DefaultPlacementType.RelativePlacement:
                    if (OnTheFlySystemItemLabel != null)
                    {
                        systemLinesToAdd.Add(OnTheFlySystemItemLabel);
                    }
                    if (OnTheFlySystemItemData != null)
                    {
                        systemLinesToAdd.Add(OnTheFlySystemItemData);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            if (OnTheFlySystemItemLinkedButton != null)
            {
                systemLinesToAdd.Add(OnTheFlySystemItemLinkedButton);
            }
            if (OnTheFlySystemItemChooseButton != null)
            {
                systemLinesToAdd.Add(OnTheFlySystemItemChooseButton);
            }
            // Each pass inserts a row and then addresses it as Size - 1, which is the row just
            // added.
            foreach (var sourceItm in systemLinesToAdd)
            {
                systemLines.InsertRecord();
                systemLines.SetValue("U_BOY_DESC", systemLines.Size - 1, sourceItm.Description);

                // -1 marks a value that was never set, and such a column is left untouched instead
                // of receiving -1.
                if (sourceItm.FromPane != -1)
                {
                    systemLines.SetValue("U_BOY_PANE", systemLines.Size - 1, sourceItm.FromPane);
                }

                if (sourceItm.ToPane != -1)
                {
                    systemLines.SetValue("U_BOY_PAN2", systemLines.Size - 1, sourceItm.ToPane);
                }
                switch (placementType)
                {
                    case DefaultPlacementType.Pixel:
                        // Pixel rows store absolute coordinates; only the fields that were
                        // captured, which are not -1, are written.
                        systemLines.SetValue("U_BOY_LNKT", systemLines.Size - 1, sourceItm.LinkTo);

                        if (sourceItm.Left != -1)
                        {
                            systemLines.SetValue("U_BOY_X", systemLines.Size - 1, sourceItm.Left);
                        }

                        if (sourceItm.Top != -1)
                        {
                            systemLines.SetValue("U_BOY_Y", systemLines.Size - 1, sourceItm.Top);
                        }

                        if (sourceItm.Height != -1)
                        {
                            systemLines.SetValue("U_BOY_HGT", systemLines.Size - 1, sourceItm.Height);
                        }

                        if (sourceItm.Width != -1)
                        {
                            systemLines.SetValue("U_BOY_WDT", systemLines.Size - 1, sourceItm.Width);
                        }
                        break;
                    case DefaultPlacementType.RelativePlacement:
                        // Relative rows store the placement type as its integer value plus the
                        // reference item instead of absolute coordinates.
                        systemLines.SetValue("U_BOY_PPT", systemLines.Size - 1, Convert.ToInt32(sourceItm.PlacementType));
                        systemLines.SetValue("U_BOY_PPI", systemLines.Size - 1, sourceItm.PlacementItem);


                        systemLines.SetValue("U_BOY_LNKT", systemLines.Size - 1, sourceItm.LinkTo);
                        // A non-zero extra top is written as a signed string, so 3 becomes "+3";
                        // zero writes nothing.
                        if (sourceItm.PlacementItemAdditionalTopForLinkedButton != 0)
                        {
                            systemLines.SetValue("U_BOY_Y", systemLines.Size - 1, "+" + sourceItm.PlacementItemAdditionalTopForLinkedButton);
                        }
                        // For extended edits the height is written even when it is -1, unlike the
                        // guarded writes below.
                        if (sourceItm.Type == BoFormItemTypes.it_EXTEDIT)
                        {
                            systemLines.SetValue("U_BOY_HGT", systemLines.Size - 1, sourceItm.Height);
                        }
                        switch (sourceItm.PlacementType)
                        {
                            // Side placements write PFS 1 together with height and width; above
                            // and below write only PFS 1; any other placement type writes neither.
                            case PlacementType.PlaceRightTo:
                            case PlacementType.PlaceLeftTo:
                                systemLines.SetValue("U_BOY_PFS", systemLines.Size - 1, 1);

                                if (sourceItm.Height != -1)
                                {
                                    systemLines.SetValue("U_BOY_HGT", systemLines.Size - 1, sourceItm.Height);
                                }

                                if (sourceItm.Width != -1)
                                {
                                    systemLines.SetValue("U_BOY_WDT", systemLines.Size - 1, sourceItm.Width);
                                }
                                break;
                            case PlacementType.PlaceBelow:
                            case PlacementType.PlaceAbove:
                                systemLines.SetValue("U_BOY_PFS", systemLines.Size - 1, 1);
                                break;
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // Hide flag and UID are written for every row in both modes; RJ is set only while
                // the add-on runs in Hebrew.
                systemLines.SetValue("U_BOY_HID", systemLines.Size - 1, sourceItm.Hide);
                systemLines.SetValue("U_BOY_UID", systemLines.Size - 1, sourceItm.Uid);
                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    systemLines.SetValue("U_BOY_RJ", systemLines.Size - 1, true);
                }
            }

            // The matrix is reloaded once, after all rows exist. The four system slots are then
            // cleared so a later call does not add the same rows again, and the UDF slot is not
            // touched.
            systemMatrix.LoadFromDataSource();
            OnTheFlySystemItemChooseButton = null;
            OnTheFlySystemItemData = null;
            OnTheFlySystemItemLabel = null;
            OnTheFlySystemItemLinkedButton = null;
        }

        /// <summary>
        /// Does nothing while OnTheFlyUdfItem is null. Otherwise it appends one row describing the
        /// UDF item, reloads the matrix and clears the slot.
        /// </summary>
        public void AddUdfData(B1Matrix udfMatrix, B1DBDatasource udfLines)
        {
            // The suggested UID is taken from the existing rows' U_BOY_UID values, and this
            // happens before the new row is inserted.
            var newUid = NewUdfItemController.GetNextSuggestedItemUid(from B1DBDatasourceRow x in udfLines.Rows select x.GetValueAsString("U_BOY_UID"));
            var placementType = BaseConfigurationController.GetConfiguration().DefaultPlacementType;

            if (OnTheFlyUdfItem != null)
            {
                udfLines.InsertRecord();

                //Check specialRules
                var newObjectType = GetObjectType();

                // When the object type from GetObjectType is a key among the choose-from-list
                // valid values, it is written to both the CFL and LB columns.
                var allChooseFromLists = new ObjectTypeController().GetObjectTypesValidValues(ValidValuesDestination.ChooseFromList);

                if (allChooseFromLists.ContainsKey(newObjectType))
                {
                    udfLines.SetValue("U_BOY_CFL", udfLines.Size - 1, newObjectType);
                    udfLines.SetValue("U_BOY_LB", udfLines.Size - 1, newObjectType);
                }

                if (string.IsNullOrWhiteSpace(OnTheFlyUdfItem.Description))
                {
                    // A blank description is replaced by "UNKNOWN" on the stored item itself, not
                    // only in the row.
                    OnTheFlyUdfItem.Description = "UNKNOWN";
                }
                udfLines.SetValue("U_BOY_DESC", udfLines.Size - 1, OnTheFlyUdfItem.Description);
                udfLines.SetValue("U_BOY_FLD", udfLines.Size - 1, OnTheFlyUdfItem.Field);
                // Every UDF row is written with LBL set to "Y", whatever the item type.
                udfLines.SetValue("U_BOY_LBL", udfLines.Size - 1, "Y");
                udfLines.SetValue("U_BOY_TBL", udfLines.Size - 1, OnTheFlyUdfItem.Table);
                udfLines.SetValue("U_BOY_TYPE", udfLines.Size - 1, OnTheFlyUdfItem.GetIptType());
                udfLines.SetValue("U_BOY_UID", udfLines.Size - 1, newUid.ShortenString(10));

                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    udfLines.SetValue("U_BOY_RJ", udfLines.Size - 1, true);
                }

                if (OnTheFlyUdfItem.LabelWidth != -1)
                {
                    udfLines.SetValue("U_BOY_LBLW", udfLines.Size - 1, OnTheFlyUdfItem.LabelWidth);
                }

                if (OnTheFlyUdfItem.FromPane != -1)
                {
                    udfLines.SetValue("U_BOY_PANE", udfLines.Size - 1, OnTheFlyUdfItem.FromPane);
                }

                if (OnTheFlyUdfItem.ToPane != -1)
                {
                    udfLines.SetValue("U_BOY_PAN2", udfLines.Size - 1, OnTheFlyUdfItem.ToPane);
                }
                switch (placementType)
                {
                    case DefaultPlacementType.Pixel:
                        udfLines.SetValue("U_BOY_LNKT", udfLines.Size - 1, OnTheFlyUdfItem.LinkTo);

                        if (OnTheFlyUdfItem.Left != -1)
                        {
                            udfLines.SetValue("U_BOY_X", udfLines.Size - 1, OnTheFlyUdfItem.Left);
                        }

                        if (OnTheFlyUdfItem.Top != -1)
                        {
                            udfLines.SetValue("U_BOY_Y", udfLines.Size - 1, OnTheFlyUdfItem.Top);
                        }

                        if (OnTheFlyUdfItem.Height != -1)
                        {
                            udfLines.SetValue("U_BOY_HGT", udfLines.Size - 1, OnTheFlyUdfItem.Height);
                        }

                        if (OnTheFlyUdfItem.Width != -1)
                        {
                            udfLines.SetValue("U_BOY_WDT", udfLines.Size - 1, OnTheFlyUdfItem.Width);
                        }
                        break;
                    case DefaultPlacementType.RelativePlacement:
                        udfLines.SetValue("U_BOY_PPT", udfLines.Size - 1, Convert.ToInt32(OnTheFlyUdfItem.PlacementType));
                        udfLines.SetValue("U_BOY_PPI", udfLines.Size - 1, OnTheFlyUdfItem.PlacementItem);

                        udfLines.SetValue("U_BOY_LNKT", udfLines.Size - 1, OnTheFlyUdfItem.LinkTo);
                        udfLines.SetValue("U_BOY_PPL", udfLines.Size - 1, OnTheFlyUdfItem.PlacementLabel);

                        // Both branches write PFS 1; any other placement type leaves the column
                        // untouched. Unlike system rows, no height or width is written in relative
                        // mode.
                        switch (OnTheFlyUdfItem.PlacementType)
                        {
                            case PlacementType.PlaceRightTo:
                            case PlacementType.PlaceLeftTo:
                                udfLines.SetValue("U_BOY_PFS", udfLines.Size - 1, 1);
                                break;
                            case PlacementType.PlaceBelow:
                            case PlacementType.PlaceAbove:
                                udfLines.SetValue("U_BOY_PFS", udfLines.Size - 1, 1);
                                break;
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The slot is cleared only on this path, after the matrix has been reloaded.
                udfMatrix.LoadFromDataSource();
                OnTheFlyUdfItem = null;
            }
        }

        /// <summary>
        /// Drops the first two characters of the UDF item's UID and looks up a relation for the
        /// item's table and the rest: "U_Color" gives "Color". Returns the related system object,
        /// "0" when that is empty but a related UDO is set, and an empty string when there is no
        /// relation or the UID has two characters or fewer. OnTheFlyUdfItem must not be null.
        /// </summary>
        internal string GetObjectType()
        {
            var uid = OnTheFlyUdfItem.Uid;
            if (uid.Length <= 2)
            {
                return string.Empty;
            }
            var udidField = uid.Substring(2);
            var relation = UdfRelationController.GetRelation(OnTheFlyUdfItem.Table, udidField);
            var newObjectType = string.Empty;
            if (relation != null)
            {
                newObjectType = relation.RelatedSystemObject;
                if (string.IsNullOrEmpty(newObjectType) && !string.IsNullOrWhiteSpace(relation.RelatedUdo))
                {
                    newObjectType = "0";
                }
            }
            return newObjectType;
        }

        /// <summary>
        /// Entry point of the on-the-fly flow. It collects the selected item, normalises the form
        /// type, and then either prompts for above or below (add and move) or saves at once (hide).
        /// </summary>
        public void OnTheFlySetupConfiguration(B1Form parentForm, OnTheFlyType type)
        {
            Notification.StatusbarWarning(Translation.CollectingDataPleaseWait);

            if (OntheFlyItemUid != string.Empty)
            {
                var itm = parentForm.Items[OntheFlyItemUid];
                var linkedItems = new List<XmlItemInfo>();
                string description;
                //Need to check for system tables and udo's 
                if (parentForm.TypeEx.StartsWith("-") || parentForm.TypeEx == "0")
                {
                    description = Instance.OnTheFlyFindDescriptionForItem(parentForm, string.Empty, itm, linkedItems);
                }
                else
                {
                    description = Instance.OnTheFlyFindDescriptionForItem(parentForm, string.Empty, itm, linkedItems) + @" (Data)";
                }
                // Order matters: FindDataForItem runs first, so the direct-link target can replace
                // the UDF item, and the linked items found later can replace the choose-button
                // slot.
                Instance.FindDataForItem(parentForm, type, itm, description);
                // Buttons, folders, check boxes and option buttons take their description from
                // their own caption and skip both link searches.
                switch (itm.Type)
                {
                    case BoFormItemTypes.it_BUTTON:
                    case BoFormItemTypes.it_FOLDER:
                    case BoFormItemTypes.it_CHECK_BOX:
                    case BoFormItemTypes.it_OPTION_BUTTON:
                        break;
                    default:
                        Instance.FindDataForDirectLinkItem(parentForm, type, itm, description);
                        Instance.FindDataForLinkedItems(parentForm, type, linkedItems, description);
                        break;
                }
            }
            // One leading "-" is removed, so "-139" becomes "139".
            var formtype = parentForm.TypeEx;
            if (formtype.StartsWith("-"))
            {
                formtype = formtype.Substring(1);
            }

            // A type of "0" is replaced by the sidebar parent form's TypeEx, but only when that
            // parent exists and its business object type is non-empty; the null-conditional access
            // covers a missing parent.
            if (formtype == "0")
            {
                //Need to check for UDO
                var sideBarParent = B1Form.GetParentFormToSidebar(parentForm.UniqueID);
                if (!string.IsNullOrEmpty(sideBarParent?.BusinessObject?.Type))
                {
                    formtype = sideBarParent.TypeEx;
                }
            }

            switch (type)
            {
                case OnTheFlyType.AddUdfField:
                case OnTheFlyType.MoveField:
                    // The message box uses button 1 as its default: result 1 means Below and
                    // result 2 means Above.
                    var result = Connection.SboApplication.MessageBox(Translation.DoYouWishToPlaceDataAboveOrBelowAField,
                        1, Translation.Below, Translation.Above, SBO.QuariFen.LRF.SboTranslation.Cancel);
                    // Button 3 (Cancel) returns before on-the-fly mode is switched on, and the
                    // items collected above are cleared so they are not written later.
                    switch (result)
                    {
                        case 1:
                            Module.OnTheFlyPlacementType = OnTheFlyPlacementType.Below;
                            break;
                        case 2:
                            Module.OnTheFlyPlacementType = OnTheFlyPlacementType.Above;
                            break;
                        case 3:
                            OnTheFlySystemItemChooseButton = null;
                            OnTheFlySystemItemData = null;
                            OnTheFlySystemItemLabel = null;
                            OnTheFlySystemItemLinkedButton = null;
                            OnTheFlyUdfItem = null;
                            return;
                    }
                    // After a choice, on-the-fly mode is switched on, the event filter is rebuilt
                    // and the form type and mode are stored for the later call to
                    // SaveOnTheFlyConfiguration.
                    Module.OnTheFly = true;
                    Addon.SetupEventFilter();
                    Module.OnTheFlyFormType = formtype;
                    Module.OnTheFlyType = type;
                    Notification.StatusbarClear();
                    Notification.MessageBox(Translation.ReadyToPlaceDataPressTheLabelYouWishToPlaceTheDataAboveBelow);
                    break;
                // Hiding needs no target, so the mode is never switched on; the stored type and
                // mode are used by the immediate save.
                case OnTheFlyType.HideField:
                    Module.OnTheFlyType = type;
                    Module.OnTheFlyFormType = formtype;
                    SaveOnTheFlyConfiguration(parentForm);
                    break;
            }
        }

        /// <summary>
        /// Reads the stored form type, switches on-the-fly mode off and rebuilds the event filter.
        /// In relative mode it writes the rows behind the scenes, reapplies the current user's
        /// configuration for the parent form's TypeEx to every open form of that type, and reports
        /// the result per mode. In pixel mode it opens the configuration form for the stored type.
        /// </summary>
        public void SaveOnTheFlyConfiguration(B1Form parentForm)
        {
            // Captured before Module.OnTheFlyFormType is reset below, because both branches still
            // need it.
            var formType = Module.OnTheFlyFormType;
            Module.OnTheFly = false;
            Addon.SetupEventFilter();
            Module.OnTheFlyFormType = string.Empty;
            if (BaseConfigurationController.GetConfiguration().DefaultPlacementType == DefaultPlacementType.RelativePlacement)
            {
                AddDataBehindTheScenes(formType);
                // The configuration is looked up by the parent form's own TypeEx, not by the
                // normalised type stored during setup.
                var configuration = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(parentForm.TypeEx, SBO.Enviroment.UserInformation.CurrentUser.Username);
                if (configuration != null)
                {
                    foreach (
                        var form in B1Form.GetFormsOfType(parentForm.TypeEx)
                            )
                    {
                        ItemPlacementToolController.ApplyConfigurationAndCheckForAlreadyExistingItemsAndHandleThem(form, configuration);
                    }
                }
                switch (Module.OnTheFlyType)
                {
                    case OnTheFlyType.AddUdfField:
                        Notification.StatusbarSuccess(Translation.UdfHasBeenPlaced);
                        break;
                    case OnTheFlyType.HideField:
                        Notification.StatusbarSuccess(Translation.ItemHasBeenHidden);
                        break;
                    case OnTheFlyType.MoveField:
                        Notification.StatusbarSuccess(Translation.ItemHasBeenMoved);
                        break;
                }
            }
            else
            {
                ConfigurationForm.OpenFormAndFindExitingConfiguration(formType, true, true);
            }
        }

        /// <summary>
        /// In UDF mode this adds UDF lines. In hide and move modes it adds system lines, refreshes
        /// the configuration, clears the metadata caches and refreshes the relation cache. Any
        /// other mode throws before the final refresh.
        /// </summary>
        private void AddDataBehindTheScenes(string formtype)
        {
            switch (Module.OnTheFlyType)
            {
                case OnTheFlyType.AddUdfField:
                    _behindTheSceneController.AddUdfLines(formtype);
                    break;
                case OnTheFlyType.HideField:
                case OnTheFlyType.MoveField:
                    _behindTheSceneController.AddSystemLines(formtype);
                    ConfigurationController.Instance.Refresh();
                    SBO.DI.Metadata.UserDefinedTables.ClearCache();
                    SBO.DI.Metadata.UserDefinedFields.ClearCache();
                    SBO.DI.Metadata.UserDefinedKeys.ClearCache();
                    SBO.DI.Metadata.UserDefinedObjects.ClearCache();
                    UdfRelationController.RefreshCache();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Runs for every accepted mode, so hide and move refresh the configuration twice; the
            // event filter is then rebuilt again.
            ConfigurationController.Instance.Refresh();
            Addon.SetupEventFilter();
        }
    }
}
