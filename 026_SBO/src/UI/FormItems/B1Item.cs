/*
 * Wraps one SAP Business One UI item (SAPbouiCOM.Item) together with the B1Form that owns it, and
 * exposes the item's geometry, colours, panes, text and state through properties that mostly read
 * and write the COM item directly. Only UniqueID and Type are cached after the first read; every
 * other value is fetched from the item each time, so changes made elsewhere are seen. Layout
 * helpers place this item relative to another B1Item by computing Left and Top from that item's
 * current position and size; when given a string, they first look the other item up by UID through
 * the owning form. Hiding or disabling consults the owning form's Selected and ActiveItem first.
 * MoveOffScreen shares one static counter across all instances to lay items side by side far
 * outside the visible area.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.DataAccess;
using System.Runtime.CompilerServices;

namespace SBO.UI.FormItems {
    public class B1Item {
        /// <summary>
        /// The COM item that every member reads or writes; it is fixed at construction and never
        /// replaced.
        /// </summary>
        private readonly SAPbouiCOM.Item _innerItem;
        /// <summary>
        /// The owning form, used to look up sibling items by UID, to check focus before hiding or
        /// disabling, and to read CurrentlyInDesignNotificationMode.
        /// </summary>
        private readonly B1Form _innerForm;

        /// <summary>
        /// Filled on the first UniqueID read and reused afterwards; if the COM item returns null,
        /// the ?? leaves this empty, so the next read asks the item again.
        /// </summary>
        private string _cachedUniqueId;
        /// <summary>
        /// Nullable so that "not read yet" differs from any real item type; it is set on the first
        /// Type read. ItemValue reads _innerItem.Type directly and does not use this cache.
        /// </summary>
        private BoFormItemTypes? _cachedType;

        /// <summary>
        /// Stores both references as given; nothing is validated or read from the COM item here, so
        /// a null item only fails when a member first touches it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Item(SAPbouiCOM.Item innerItem, B1Form innerForm) {
            _innerItem = innerItem;
            _innerForm = innerForm;
        }

        public SAPbouiCOM.Item InnerItem {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem; }
        }

        public B1Form InnerForm {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerForm; }
        }

        public string UniqueID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cachedUniqueId ?? (_cachedUniqueId = _innerItem.UniqueID); }
        }

        public Int32 FromPane {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.FromPane; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.FromPane = value; }
        }

        public Int32 ToPane {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.ToPane; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.ToPane = value; }
        }

        public Boolean AffectsFormMode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.AffectsFormMode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.AffectsFormMode = value; }
        }

        public Int32 BackColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.BackColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.BackColor = value; }
        }

        /// <summary>
        /// Converts between the item's integer OLE colour and System.Drawing.Color through
        /// ColorTranslator. For example, setting Color.Red stores 255, because the OLE form keeps
        /// red in the low byte, and reading 255 back yields an opaque red.
        /// </summary>
        public System.Drawing.Color BackColorEx {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return System.Drawing.ColorTranslator.FromOle(_innerItem.BackColor); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.BackColor = System.Drawing.ColorTranslator.ToOle(value); }
        }


        public Int32 ForeColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.ForeColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.ForeColor = value; }
        }

        /// <summary>
        /// Applies the same OLE conversion as BackColorEx to ForeColor, so ForeColor and
        /// ForeColorEx always describe the same colour in two forms.
        /// </summary>
        public System.Drawing.Color ForeColorEx {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return System.Drawing.ColorTranslator.FromOle(_innerItem.ForeColor); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.ForeColor = System.Drawing.ColorTranslator.ToOle(value); }
        }


        public String Description {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.Description; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                _innerItem.Description = value; 
            }
        }

        public Int32 Left {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.Left; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.Left = value; }
        }

        public Int32 Top {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.Top; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.Top = value; }
        }

        public Int32 Height {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.Height; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.Height = value; }
        }

        public Int32 Width {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.Width; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.Width = value; }
        }

        public Boolean Visible {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.Visible; }
            // Before hiding, checks whether the owning form is Selected and whether its ActiveItem
            // equals this item's UID; FocusOffScreenDummyField is called only when both hold.
            // Setting true skips the checks entirely.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                try {
                    if (value == false)
                    {
                        if (_innerForm.Selected)
                        {
                            if (_innerForm.ActiveItem == _innerItem.UniqueID)
                            {
                                _innerForm.FocusOffScreenDummyField();
                            }
                        }
                    }
                }
                catch{}
                // Any exception from the focus checks is swallowed by the empty catch, so this
                // assignment still runs even if the form cannot report its state.
                _innerItem.Visible = value;
            }
        }

        public Boolean Enabled {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.Enabled; }
            // Follows the same steps as Visible: on false, with the form Selected and this item as
            // its ActiveItem, FocusOffScreenDummyField runs first, any exception there is ignored,
            // and Enabled is then written.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                try
                {
                    if (value == false)
                    {
                        if (_innerForm.Selected)
                        {
                            if (_innerForm.ActiveItem == _innerItem.UniqueID)
                            {
                                _innerForm.FocusOffScreenDummyField();
                            }
                        }
                    }
                }
                catch{}
                _innerItem.Enabled = value;
            }
        }

        public Boolean RightJustified {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerItem.RightJustified; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerItem.RightJustified = value; }
        }

        /// <summary>
        /// Shifts the item relative to its current position, so negative values move it left or up.
        /// For example, Left 100 and Top 40 with Move(20, -5) give Left 120 and Top 35.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Move(Int32 rightMove, Int32 topMove = 0) {
            _innerItem.Left += rightMove;
            _innerItem.Top += topMove;
        }

        /// <summary>
        /// Focus is a plain single click through Click(), so it shares that method's retries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Focus() {
            Click();
        }

        /// <summary>
        /// Tries a regular click up to three times, sleeping 10 ms before the second and third
        /// attempts. An exception from the third attempt is not caught and reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Click() {
            try{
                _innerItem.Click(BoCellClickType.ct_Regular);
            }catch{
                try{
                    System.Threading.Thread.Sleep(10);
                    _innerItem.Click(BoCellClickType.ct_Regular);
                }catch{
                    System.Threading.Thread.Sleep(10);
                    _innerItem.Click(BoCellClickType.ct_Regular);
                }
            }
        }

        /// <summary>
        /// Uses the same three-attempt pattern as Click(), choosing ct_Double when doubleClick is
        /// true and ct_Regular otherwise on every attempt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Click(Boolean doubleClick) {
            try {
                _innerItem.Click(doubleClick ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular);
            }
            catch{
                try{
                    System.Threading.Thread.Sleep(10);
                    _innerItem.Click(doubleClick ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular);
                }catch{
                    System.Threading.Thread.Sleep(10);
                    _innerItem.Click(doubleClick ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Refresh() {
            _innerItem.Refresh();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update() {
            _innerItem.Update();
        }

        /// <summary>
        /// Writes the upper bound (ToPane) before the lower bound (FromPane) from the two
        /// arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Panelevel(Int32 fromPanelevel, Int32 toPanelevel) {
            _innerItem.ToPane = toPanelevel;
            _innerItem.FromPane = fromPanelevel;
        }

        /// <summary>
        /// Sets both bounds to the same number; for example, Panelevel(2) gives FromPane 2 and
        /// ToPane 2, pinning the item to that single pane level.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Panelevel(Int32 panelevel) {
            _innerItem.ToPane = panelevel;
            _innerItem.FromPane = panelevel;
        }

        /// <summary>
        /// Grows or shrinks the item from its current size. Width 80 and Height 14 with
        /// ResizeDynamic(20) give Width 100 and Height 14; negative values shrink it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResizeDynamic(Int32 extraWidth, Int32 extraHeight = 0) {
            _innerItem.Width += extraWidth;
            _innerItem.Height += extraHeight;
        }

        /// <summary>
        /// Sets both sizes outright, unlike ResizeDynamic, which adds to them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResizeAbsolute(Int32 width, Int32 height) {
            _innerItem.Width = width;
            _innerItem.Height = height;
        }

        /// <summary>
        /// Each string overload of the Place methods fetches the base item through the owning
        /// form's GetItem and delegates to the B1Item overload, so the position arithmetic lives
        /// only in those overloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceBelow(string baseItemUid, int spacing) { var baseItem = _innerForm.GetItem(baseItemUid); PlaceBelow(baseItem, spacing); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceBelow(string baseItemUid) { var baseItem = _innerForm.GetItem(baseItemUid); PlaceBelow(baseItem); }

        /// <summary>
        /// Aligns left edges and sets Top to the base item's bottom plus spacing; for example, base
        /// Top 50, Height 14 and spacing 5 give Top 69.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceBelow(B1Item baseItem, int spacing) {
            _innerItem.Left = baseItem.Left;
            _innerItem.Top = baseItem.Top + baseItem.Height + spacing;
        }

        /// <summary>
        /// Uses a fixed gap of 1 pixel; with the numbers above, Top becomes 65.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceBelow(B1Item baseItem) {
            _innerItem.Left = baseItem.Left;
            _innerItem.Top = baseItem.Top + baseItem.Height + 1;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. Check your GUI to see that it still works. (Ask TMK for more information.)")]
        public void PlaceAbove(string baseItemUid, int spacing) { var baseItem = _innerForm.GetItem(baseItemUid); PlaceAbove(baseItem, spacing); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. Check your GUI to see that it still works. (Ask TMK for more information.)")]
        public void PlaceAbove(string baseItemUid) { var baseItem = _innerForm.GetItem(baseItemUid); PlaceAbove(baseItem); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. Check your GUI to see that it still works. (Ask TMK or LS for more information.)")]
        public void PlaceAbove(B1Item baseItem, int spacing) {
            _innerItem.Left = baseItem.Left;
            _innerItem.Top = baseItem.Top - baseItem.Height - spacing;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. Check your GUI to see that it still works. (Ask TMK or LS for more information.)")]
        public void PlaceAbove(B1Item baseItem) {
            _innerItem.Left = baseItem.Left;
            _innerItem.Top = baseItem.Top - baseItem.Height - 1;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceAboveEx(string baseItemUid, int spacing) { var baseItem = _innerForm.GetItem(baseItemUid); PlaceAboveEx(baseItem, spacing); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceAboveEx(string baseItemUid) { var baseItem = _innerForm.GetItem(baseItemUid); PlaceAboveEx(baseItem); }

        /// <summary>
        /// Aligns left edges and subtracts this item's own Height, so its bottom lands spacing
        /// pixels above the base item's top. Base Top 100, own Height 14 and spacing 5 give Top 81,
        /// with the bottom edge at 95; this item's Height must therefore be final before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceAboveEx(B1Item baseItem, int spacing) {
            _innerItem.Left = baseItem.Left;
            _innerItem.Top = baseItem.Top - (this._innerItem.Height) - spacing;
        }

        /// <summary>
        /// Uses a default gap of 1 pixel; base Top 100 and own Height 14 give Top 85.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceAboveEx(B1Item baseItem) {
            _innerItem.Left = baseItem.Left;
            _innerItem.Top = baseItem.Top - (this._innerItem.Height) - 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceRightTo(string baseItemUid, int spacing) { var baseItem = _innerForm.GetItem(baseItemUid); PlaceRightTo(baseItem, spacing); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceRightTo(string baseItemUid) { var baseItem = _innerForm.GetItem(baseItemUid); PlaceRightTo(baseItem); }

        /// <summary>
        /// Aligns tops and starts this item spacing pixels after the base item's right edge; base
        /// Left 20, Width 100 and spacing 5 give Left 125.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceRightTo(B1Item baseItem, int spacing) {
            _innerItem.Left = baseItem.Left + baseItem.Width + spacing;
            _innerItem.Top = baseItem.Top;
        }


        /// <summary>
        /// Without a spacing argument the gap is 15 pixels, wider than the 1 used by PlaceBelow and
        /// the 3 used by PlaceLeftTo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceRightTo(B1Item baseItem) {
            _innerItem.Left = baseItem.Left + baseItem.Width + 15;
            _innerItem.Top = baseItem.Top;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceLeftTo(string baseItemUid, int spacing) { var baseItem = _innerForm.GetItem(baseItemUid); PlaceLeftTo(baseItem, spacing); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceLeftTo(string baseItemUid) { var baseItem = _innerForm.GetItem(baseItemUid); PlaceLeftTo(baseItem); }

        /// <summary>
        /// Uses this item's own Width, so its right edge ends spacing pixels before the base item's
        /// left edge; base Left 200, own Width 80 and spacing 5 give Left 115.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceLeftTo(B1Item baseItem, int spacing) {
            _innerItem.Left = baseItem.Left - this._innerItem.Width - spacing;
            _innerItem.Top = baseItem.Top;
        }

        /// <summary>
        /// Uses a default gap of 3 pixels; with the numbers above, Left becomes 117.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlaceLeftTo(B1Item baseItem) {
            _innerItem.Left = baseItem.Left - this._innerItem.Width - 3;
            _innerItem.Top = baseItem.Top;
        }

        /// <summary>
        /// Registers an auto-managed Editable rule for one form mode rather than setting Enabled
        /// now. The BoAutoFormMode value is passed as an int, and isEnabled maps to mvb_True or
        /// mvb_False.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetEnabledStatus(BoAutoFormMode mode, Boolean isEnabled) {
            var value = isEnabled ? BoModeVisualBehavior.mvb_True : BoModeVisualBehavior.mvb_False;
            _innerItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Editable, (int)mode, value);
        }

        /// <summary>
        /// Works the same way as SetEnabledStatus, but for the auto-managed Visible attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetVisibility(BoAutoFormMode mode, Boolean isVisible) {
            var value = isVisible ? BoModeVisualBehavior.mvb_True : BoModeVisualBehavior.mvb_False;
            _innerItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Visible, (int)mode, value);
        }

        /// <summary>
        /// Returns the string that each item type carries. That is the Value for edit fields, the
        /// Caption for buttons, labels, check boxes, folders, option buttons and button combos, the
        /// selected entry's Value for combo boxes, and the Picture string for pictures; any other
        /// type throws.
        /// </summary>
        public String ItemValue {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                switch (_innerItem.Type) {
                    case BoFormItemTypes.it_EDIT:
                        return (_innerItem.Specific as EditText).Value;
                    case BoFormItemTypes.it_BUTTON:
                        return (_innerItem.Specific as Button).Caption;
                    case BoFormItemTypes.it_STATIC:
                        return (_innerItem.Specific as StaticText).Caption;
                    case BoFormItemTypes.it_CHECK_BOX:
                        return (_innerItem.Specific as CheckBox).Caption;
                    case BoFormItemTypes.it_COMBO_BOX:
                    var cmb = (_innerItem.Specific as ComboBox);
                    // Any exception while reading the combo box's selected value is caught here
                    // and yields an empty string.
                    try {
                        return cmb.Selected.Value;
                    }
                    catch {
                        return string.Empty;
                    }
                    case BoFormItemTypes.it_FOLDER:
                        return  (_innerItem.Specific as Folder).Caption;
                    case BoFormItemTypes.it_OPTION_BUTTON:
                        return (_innerItem.Specific as OptionBtn).Caption;
                    // Unlike the combo box case, this read has no try, so a failure propagates to
                    // the caller.
                    case BoFormItemTypes.it_PANE_COMBO_BOX:
                        return (_innerItem.Specific as PaneComboBox).Selected.Value;
                    case BoFormItemTypes.it_PICTURE:
                        return (_innerItem.Specific as PictureBox).Picture;
                    case BoFormItemTypes.it_EXTEDIT:
                        return (_innerItem.Specific as EditText).Value;
                    case BoFormItemTypes.it_BUTTON_COMBO:
                        return (_innerItem.Specific as ButtonCombo).Caption;
                    default:
                        throw new Exception(string.Format("The Item you get ({0}) can't return a string value", _innerItem.Type));
                } 
            }
            // Writes the same targets as the getter, except that combo boxes select the entry
            // whose value equals the given string. Pane combo boxes and button combos have no case
            // here and fall to the default throw, as does any other type.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                switch (_innerItem.Type) {
                    case BoFormItemTypes.it_EDIT:
                        (InnerItem.Specific as EditText).Value = value;
                        break;
                    case BoFormItemTypes.it_BUTTON:
                        (_innerItem.Specific as Button).Caption = value;
                        break;
                    case BoFormItemTypes.it_STATIC:
                        (InnerItem.Specific as StaticText).Caption = value;
                        break;
                    case BoFormItemTypes.it_CHECK_BOX:
                        (InnerItem.Specific as CheckBox).Caption = value;
                        break;
                    case BoFormItemTypes.it_FOLDER:
                        (InnerItem.Specific as Folder).Caption = value;
                        break;
                    case BoFormItemTypes.it_OPTION_BUTTON:
                        (InnerItem.Specific as OptionBtn).Caption = value;
                        break;
                    case BoFormItemTypes.it_PICTURE:
                        (InnerItem.Specific as PictureBox).Picture = value;
                        break;
                    case BoFormItemTypes.it_COMBO_BOX:
                        (InnerItem.Specific as ComboBox).Select(value, BoSearchKey.psk_ByValue);
                        break;
                    case BoFormItemTypes.it_EXTEDIT:
                        (InnerItem.Specific as EditText).Value = value;
                        break;
                    // The message names both the item type and the rejected value.
                    default:
                        throw new Exception(string.Format("The Item you set ({0}) with value '{1}' can't receive a string value", _innerItem.Type, value));
                } 
            }
        }

        /// <summary>
        /// Sets the COM item's LinkTo to the other item's UniqueID; the string overload below
        /// passes its UID through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LinkTo(B1Item linkItem) {
            InnerItem.LinkTo = linkItem.UniqueID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LinkTo(string linkItemUid) {
            InnerItem.LinkTo = linkItemUid;
        }

        /// <summary>
        /// Reads the type from the COM item once and serves the cached value on every later read.
        /// </summary>
        public BoFormItemTypes Type {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return _cachedType ?? (_cachedType = InnerItem.Type).Value;
            }
        }

        /// <summary>
        /// Maps the raw integer to a single BoTextStyle and recognises only the listed single-flag
        /// values. A combination such as 3 (italic plus bold), or any unknown number, reads back as
        /// btn_ST_Regular.
        /// </summary>
        public BoTextStyle TextStyle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                switch (InnerItem.TextStyle)
                {
                    case 0: //btn_ST_Regular = 0
                        return BoTextStyle.btn_ST_Regular;
                    case 1: // btn_ST_Italic = 1
                        return BoTextStyle.btn_ST_Italic;
                    case 2: // btn_ST_Bold = 2
                        return BoTextStyle.btn_ST_Bold;
                    case 4: // btn_ST_Underline = 4
                        return BoTextStyle.btn_ST_Underline;
                    case 8: // btn_ST_StrikeOut = 8
                        return BoTextStyle.btn_ST_StrikeOut;
                    case 16: // btn_ST_SmallCaps = 16
                        return BoTextStyle.btn_ST_SmallCaps;
                    case 32: // btn_ST_Subscript = 32
                        return BoTextStyle.btn_ST_Subscript;
                    case 64: // btn_ST_Superscript = 64
                        return BoTextStyle.btn_ST_Superscript;
                    default:
                        return BoTextStyle.btn_ST_Regular;
                }
            }
            // Writes the enum's integer for each listed style; a value that matches no case leaves
            // the item's style unchanged.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                switch (value)
                {
                    case BoTextStyle.btn_ST_Regular:
                        InnerItem.TextStyle = (int)BoTextStyle.btn_ST_Regular;
                        break;
                    case BoTextStyle.btn_ST_Italic:
                        InnerItem.TextStyle = (int)BoTextStyle.btn_ST_Italic;
                        break;
                    case BoTextStyle.btn_ST_Bold:
                        InnerItem.TextStyle =  (int)BoTextStyle.btn_ST_Bold;
                        break;
                    case BoTextStyle.btn_ST_Underline:
                        InnerItem.TextStyle =  (int)BoTextStyle.btn_ST_Underline;
                        break;
                    case BoTextStyle.btn_ST_StrikeOut:
                        InnerItem.TextStyle =  (int)BoTextStyle.btn_ST_StrikeOut;
                        break;
                    case BoTextStyle.btn_ST_SmallCaps:
                        InnerItem.TextStyle =  (int)BoTextStyle.btn_ST_SmallCaps;
                        break;
                    case BoTextStyle.btn_ST_Subscript:
                        InnerItem.TextStyle =  (int)BoTextStyle.btn_ST_Subscript;
                        break;
                    case BoTextStyle.btn_ST_Superscript:
                        InnerItem.TextStyle =  (int)BoTextStyle.btn_ST_Superscript;
                        break;
                }
            }
        }

        public int FontSize {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerItem.FontSize; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerItem.FontSize = value; }
        }

        /// <summary>
        /// Builds a label from UniqueID, Description and Type, for example "UID: 5 - Name
        /// (it_EDIT)". UniqueID and Type come from the caches, while Description is read from the
        /// item each time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            return String.Format("UID: {0} - {1} ({2})", UniqueID, Description, Type);
        }

        /// <summary>
        /// Looks the link button up by UID, puts its right edge 1 pixel left of this item and its
        /// top 2 pixels lower. Unlike the B1Item overload, this one has no Hebrew branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LinkToLinkButton(string linkButtonItemUid) {
            B1Item linkButton = this.InnerForm.GetItem(linkButtonItemUid);
            linkButton.Left = InnerItem.Left - linkButton.Width - 1;
            linkButton.Top = InnerItem.Top + 2;
        }

        /// <summary>
        /// Top is this item's Top plus 2. When the running language is Hebrew and the form is not
        /// in design notification mode, the button starts 1 pixel after this item's right edge.
        /// Otherwise its right edge sits 1 pixel before this item's left edge. For example, item
        /// Left 100, Width 80 and button Width 12 give 181 in the Hebrew branch and 87 otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LinkToLinkButton(B1Item linkButtonItem) {
            linkButtonItem.Top = InnerItem.Top + 2;
            if (SBO.QuariFen.Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew && !InnerForm.CurrentlyInDesignNotificationMode)
                {
                linkButtonItem.Left = InnerItem.Left + InnerItem.Width + 1;
            } else {
                linkButtonItem.Left = InnerItem.Left - linkButtonItem.Width - 1;
            }
        }

        /// <summary>
        /// This counter is static, so it is shared by all B1Item instances and never reset;
        /// successive calls from any form keep advancing along the same row.
        /// </summary>
        static int _offScreenNextLeft = -5000;

        /// <summary>
        /// Places the item at the counter's current value with Top -5000, then advances the counter
        /// by this item's Width plus 1 so the next item does not overlap. A first item of Width 80
        /// lands at Left -5000 and the next at -4919; Left and Top are set through the properties,
        /// which write straight to the COM item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveOffScreen() {
            Left = _offScreenNextLeft;
            Top = -5000;
            _offScreenNextLeft += (this.Width + 1);
        }
    }
}
