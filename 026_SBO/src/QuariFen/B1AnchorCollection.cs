/*
 * Keeps anchored form items in place as the form is resized. Add records each anchored item's
 * geometry, the form's design size and the form's size at that moment. Resize runs on each form
 * resize event and recomputes every item's Left, Top, Width and Height from those figures and the
 * current form size. In Hebrew the horizontal flags are mirrored, so Right marks the leading edge
 * and Left means stretch. Add and Resize lock the same list, so they never interleave.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.UI.FormItems;

namespace SBO.QuariFen
{
    public class B1AnchorCollection
    {
        private readonly ModuleFormAdapterEx _parent;
        private readonly List<B1AnchorItem> _resizeItems;

        internal class B1AnchorItem
        {
            public string Uid { get; }
            public B1AnchorStyles Styles { get; }
            public int OriginalItemLeft { get; }
            public int OriginalItemTop { get; }
            public int OriginalItemWidth { get; }
            public int OriginalItemHeight { get; }
            /// <summary>
            /// Design size from the parent's constructor; FormWidthDuringAdd and
            /// FormHeightDuringAdd hold the actual form size when Add ran, and Resize measures
            /// growth against both.
            /// </summary>
            public int OriginalFormWidth { get; }
            public int OriginalFormHeight { get; }
            public int FormWidthDuringAdd { get; }
            public int FormHeightDuringAdd { get; }

            internal B1AnchorItem(string uid, B1AnchorStyles styles, int originalItemLeft, int originalItemTop, int originalItemWidth, int originalItemHeight, int originalFormWidth, int originalFormHeight, int formWidthDuringAdd, int formHeightDuringAdd)
            {
                Uid = uid;
                Styles = styles;
                OriginalItemLeft = originalItemLeft;
                OriginalItemTop = originalItemTop;
                OriginalItemWidth = originalItemWidth;
                OriginalItemHeight = originalItemHeight;
                OriginalFormWidth = originalFormWidth;
                OriginalFormHeight = originalFormHeight;
                FormWidthDuringAdd = formWidthDuringAdd;
                FormHeightDuringAdd = formHeightDuringAdd;
            }
        }

        public B1AnchorCollection(ModuleFormAdapterEx parent)
        {
            _parent = parent;
            _resizeItems = new List<B1AnchorItem>();
        }

        /// <summary>
        /// Takes the item's geometry as it is now; a style of None records nothing, so that item is
        /// never moved.
        /// </summary>
        public void Add(B1Item item, B1AnchorStyles styles)
        {
            if (styles != B1AnchorStyles.None)
            {
                lock (_resizeItems)
                {
                    _resizeItems.Add(new B1AnchorItem(item.UniqueID, styles, item.Left, item.Top, item.Width, item.Height, _parent._width, _parent._height, _parent.Width, _parent.Height));
                }
            }
        }

        /// <summary>
        /// True when any bit of flag is set in keys; a None flag always gives false.
        /// </summary>
        private bool FlagSet(B1AnchorStyles keys, B1AnchorStyles flag)
        {
            return (keys & flag) != B1AnchorStyles.None;
        }

        public void Resize()
        {
            lock (_resizeItems)
            {
                var isHebrew = Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew;
                var newHeight = _parent.Height;
                var newWidth = _parent.Width;
                foreach (var resizeItem in _resizeItems)
                {
                    // Each value is computed from the recorded originals and assigned outright, so
                    // repeated Resize calls do not accumulate.
                    var item = _parent.Items[resizeItem.Uid];
                    var widthChange = newWidth - resizeItem.OriginalFormWidth;
                    var heightChange = newHeight - resizeItem.OriginalFormHeight;
                    var itemIsLeftAnchored = FlagSet(resizeItem.Styles, isHebrew ? B1AnchorStyles.Right : B1AnchorStyles.Left);
                    var itemIsTopAnchored = FlagSet(resizeItem.Styles, B1AnchorStyles.Top);
                    var itemIsResizeableWidth = FlagSet(resizeItem.Styles, isHebrew ? B1AnchorStyles.Left : B1AnchorStyles.Right);
                    var itemIsResizeableHeight = FlagSet(resizeItem.Styles, B1AnchorStyles.Bottom);
                    // Growth of the form since its design size at the time of Add, e.g. design
                    // width 600 and 650 at add gives 50.
                    var deltaWidth = resizeItem.FormWidthDuringAdd - resizeItem.OriginalFormWidth;
                    var deltaHeight = resizeItem.FormHeightDuringAdd - resizeItem.OriginalFormHeight;
                    var left = resizeItem.OriginalItemLeft;
                    var top = resizeItem.OriginalItemTop;
                    var width = resizeItem.OriginalItemWidth;
                    var height = resizeItem.OriginalItemHeight;
                    var itemType = item.Type;
                    // Grids, matrices and rectangles first shrink by the add-time growth, e.g.
                    // width 400 becomes 350; if also stretched, the later branch adds the change
                    // from design size, 350 + (800 − 600) = 550.
                    if (itemType == SAPbouiCOM.BoFormItemTypes.it_GRID || itemType == SAPbouiCOM.BoFormItemTypes.it_MATRIX || itemType == SAPbouiCOM.BoFormItemTypes.it_RECTANGLE)
                    {
                        width = resizeItem.OriginalItemWidth - deltaWidth;
                        height = resizeItem.OriginalItemHeight - deltaHeight;
                        if (!(itemIsResizeableWidth && itemIsLeftAnchored))
                        {
                            item.Width = width;
                        }
                        if (!(itemIsResizeableHeight && itemIsTopAnchored))
                        {
                            item.Height = height;
                        }
                    }

                    if (itemIsLeftAnchored)
                    {
                        // In Hebrew the anchored edge is the right one, so Left shifts back by the
                        // add-time growth, e.g. left 100, design 600, add-time 650 gives 50.
                        item.Left = (isHebrew ? left - resizeItem.FormWidthDuringAdd + resizeItem.OriginalFormWidth : left);
                    }
                    else
                    {
                        // Not anchored to the leading edge: the item moves by the width change
                        // since the add, e.g. left 500, form 600 at add to 800 gives 700.
                        item.Left = left + newWidth - resizeItem.FormWidthDuringAdd;
                    }

                    if (itemIsTopAnchored)
                    {
                        item.Top = top;
                    }
                    else if (itemType == SAPbouiCOM.BoFormItemTypes.it_GRID || itemType == SAPbouiCOM.BoFormItemTypes.it_MATRIX || itemType == SAPbouiCOM.BoFormItemTypes.it_RECTANGLE)
                    {
                        item.Top = resizeItem.OriginalItemTop + heightChange;
                    }
                    else
                    {
                        // Other items keep their add-time distance from the bottom, e.g. top 400
                        // in a 500-high form leaves 100, so at height 700 the top becomes 600.
                        var stuffBelow = resizeItem.FormHeightDuringAdd - top;
                        item.Top = newHeight - stuffBelow;
                    }

                    // For non-grid items width is the original plus the full change from design
                    // size, e.g. 200 + (800 − 600) = 400.
                    if (itemIsResizeableWidth && itemIsLeftAnchored)
                    {
                        var newWidthVal = width + widthChange;
                        item.Width = newWidthVal;
                    }
                    if (itemIsResizeableHeight && itemIsTopAnchored)
                    {
                        var newHeightVal = height + heightChange;
                        item.Height = newHeightVal;
                    }
                }
            }
        }
    }
}
