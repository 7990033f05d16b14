using System;
using System.Linq;
using System.Text;
using System.Drawing;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Base for form items written as XML markup. Each subclass supplies GetAsXml, which fills the
    /// $SPECIFIC$ placeholder left by GetBaseXml. Position and size are plain integers; the helpers
    /// below only change Left and Top on this object.
    /// </summary>
    public abstract class XmlItem
    {
        #region Private Mutable State

        /// <summary>
        /// Shared by every XmlItem in the process, not per form. Each MoveOffScreen call takes the
        /// next slot, so parked items sit side by side instead of stacking on one spot.
        /// </summary>
        private static int _offScreenNextLeft = -5000;

        #endregion

        #region Constructors, Overrides, and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlItem"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="uniqueId">The unique id.</param>
        protected XmlItem(BoFormItemTypes type, string uniqueId) {
            // Defaults give a visible, enabled 100x14 item at 0,0 on pane 0 with no colour, no
            // link and no per-mode rules, so a subclass only sets what differs.
            Type = type;
            UniqueId = uniqueId;
            AffectsFormMode = true;
            // Color.Empty means "no colour". GetBaseXml writes 0 for an empty ForeColor and -1 for
            // an empty BackColor rather than converting a colour.
            BackColor = Color.Empty;
            Description = String.Empty;
            DisplayDesc = true;
            Enabled = true;
            // -1 is passed through to font_size unchanged. Nothing here resolves it to a real
            // size.
            FontSize = -1;
            ForeColor = Color.Empty;
            // FromPane and ToPane both 0 give a range holding only pane 0. The pane-level
            // XmlStaticText constructors set both ends to the same value.
            FromPane = 0;
            Height = 14;
            Left = 0;
            LinkTo = String.Empty;
            RightJustified = false;
            TextStyle = default(BoTextStyle);
            Top = 0;
            ToPane = 0;
            Visible = true;
            Width = 100;
            // Null on all three of a group leaves that group's Attribute element out of the
            // markup. See GetBaseXml.
            VisibleInAddMode = null;
            VisibleInFindMode = null;
            VisibleInOkMode = null;
            EditableInAddMode = null;
            EditableInFindMode = null;
            EditableInOkMode = null;
        }

        #endregion

        #region Instance Values

        #region VisibleInFindMode Property

        /// <summary>
        /// Indicates if the Item is visible in Find Mode - Null if visibility is not obtained from Base Template
        /// </summary>
        public bool? VisibleInFindMode { get; set; }

        #endregion

        #region VisibleInAddMode Property

        /// <summary>
        /// Indicates if the Item is visible in Add Mode - Null if visibility is not obtained from Base Template
        /// </summary>
        public bool? VisibleInAddMode { get; set; }

        #endregion

        #region VisibleInOkMode Property

        /// <summary>
        /// Indicates if the Item is visible in Ok Mode - Null if visibility is not obtained from Base Template
        /// </summary>
        public bool? VisibleInOkMode { get; set; }

        #endregion

        #region EditableInFindMode Property

        /// <summary>
        /// Indicates if the Item is editable in Find Mode - Null if editabilty is not obtained from Base Template
        /// </summary>
        public bool? EditableInFindMode { get; set; }

        #endregion

        #region EditableInAddMode Property

        /// <summary>
        /// Indicates if the Item is editable in Add Mode - Null if editabilty is not obtained from Base Template
        /// </summary>
        public bool? EditableInAddMode { get; set; }

        #endregion

        #region EditableInOkMode Property

        /// <summary>
        /// Indicates if the Item is editable in Ok Mode - Null if editabilty is not obtained from Base Template
        /// </summary>
        public bool? EditableInOkMode { get; set; }

        #endregion

        #region AffectsFormMode Property

        /// <summary>
        /// Gets/sets whether the affectsFormMode of the object is true or false
        /// </summary>
        public bool AffectsFormMode { get; set; }

        #endregion

        #region BackColor Property 

        private System.Drawing.Color _mBackColor;
        public System.Drawing.Color BackColor
        {
            get { return _mBackColor; }
            set { _mBackColor = value; }
        }

        #endregion

        #region Description Property 

        private string _mDescription;
        public string Description
        {
            get { return _mDescription; }
            set { _mDescription = value; }
        }

        #endregion

        #region DisplayDesc Property 
        
        private bool _mDisplayDesc;
        public bool DisplayDesc
        {
            get { return _mDisplayDesc; }
            set { _mDisplayDesc = value; }
        }

        #endregion
        
        #region Enabled Property 

        private bool _mEnabled;
        public bool Enabled
        {
            get { return _mEnabled; }
            set { _mEnabled = value; }
        }

        #endregion

        #region FontSize Property 

        private int _mFontSize;
        public int FontSize
        {
            get { return _mFontSize; }
            set { _mFontSize = value; }
        }
        
        #endregion

        #region ForeColor Property 

        private System.Drawing.Color _mForeColor;
        public System.Drawing.Color ForeColor
        {
            get { return _mForeColor; }
            set { _mForeColor = value; }
        }

        #endregion

        #region FromPane Property 

        private int _mFromPane;
        public int FromPane
        {
            get { return _mFromPane; }
            set { _mFromPane = value; }
        }

        #endregion

        #region Height Property 

        private int _mHeight;
        public int Height
        {
            get { return _mHeight; }
            set { _mHeight = value; }
        }

        #endregion

        #region Left Property 
        
        private int _mLeft;
        public int Left
        {
            get { return _mLeft; }
            set { _mLeft = value; }
        }

        #endregion

        #region LinkTo Property 
        
        private string _mLinkTo;
        public string LinkTo
        {
            get { return _mLinkTo; }
            set { _mLinkTo = value; }
        }
        
        #endregion

        #region RightJustified Property 

        private bool _mRightJustified;
        public bool RightJustified
        {
            get { return _mRightJustified; }
            set { _mRightJustified = value; }
        }

        #endregion
        
        #region TextStyle Property 

        private BoTextStyle _mTextStyle;
        public BoTextStyle TextStyle
        {
            get { return _mTextStyle; }
            set { _mTextStyle = value; }
        }
        
        #endregion

        #region Top Property 

        private int _mTop;
        public int Top
        {
            get { return _mTop; }
            set { _mTop = value; }
        }

        #endregion

        #region ToPane Property 

        private int _mToPane;
        public int ToPane
        {
            get { return _mToPane; }
            set { _mToPane = value; }
        }

        #endregion
        
        #region Type Property 

        private BoFormItemTypes _mType;
        public BoFormItemTypes Type
        {
            get { return _mType; }
            set { _mType = value; }
        }

        #endregion

        #region UniqueID Property 
        
        private string _mUniqueId;
        public string UniqueId
        {
            get { return _mUniqueId; }
            set { _mUniqueId = value; }
        }
        
        #endregion

        #region Visible Property 

        private bool _mVisible;
        public bool Visible
        {
            get { return _mVisible; }
            set { _mVisible = value; }
        }

        #endregion

        #region Width Property 

        private int _mWidth;
        public int Width
        {
            get { return _mWidth; }
            set { _mWidth = value; }
        }

        #endregion
   
        #endregion

        #region Instance Methods

        /// <summary>
        /// Generates the base Xml used by all of the items.
        /// </summary>
        public string GetBaseXml() {
            // Builds one <item> element. Attribute order follows the appends below. Booleans are
            // written as 1/0 and enums as their integer values.
            StringBuilder builder = new StringBuilder();
            builder.Append("<item ");
            // UniqueId and LinkTo are written as given. Only Description, and Caption in
            // XmlStaticText, pass through TransformIllegalXmlChars.
            builder.AppendFormat("uid=\"{0}\" ", UniqueId);
            builder.AppendFormat("type=\"{0}\" ", Convert.ToInt32(Type));
            builder.AppendFormat("left=\"{0}\" ", Left);
            // Every item gets the same fixed tab_order of 999, whatever its position.
            builder.AppendFormat("tab_order=\"{0}\" ", 999);
            builder.AppendFormat("width=\"{0}\" ", Width);
            builder.AppendFormat("top=\"{0}\" ", Top);
            builder.AppendFormat("height=\"{0}\" ", Height);
            builder.AppendFormat("visible=\"{0}\" ", (Visible ? 1 : 0));
            builder.AppendFormat("enabled=\"{0}\" ", (Enabled ? 1 : 0));
            builder.AppendFormat("from_pane=\"{0}\" ", FromPane);
            builder.AppendFormat("to_pane=\"{0}\" ", ToPane);
            builder.AppendFormat("disp_desc=\"{0}\" ", (DisplayDesc ? 1 : 0));
            builder.AppendFormat("right_just=\"{0}\" ", (RightJustified ? 1 : 0));
            builder.AppendFormat("description=\"{0}\" ", TransformIllegalXmlChars(Description));
            builder.AppendFormat("linkto=\"{0}\" ", LinkTo);
            // ColorTranslator.ToOle packs the colour as an OLE integer. For example, Color.Red
            // becomes 255, not 0xFF0000.
            builder.AppendFormat("forecolor=\"{0}\" ", (ForeColor.IsEmpty ? 0 : ColorTranslator.ToOle(ForeColor)));
            // The empty-colour value differs from ForeColor's: -1 here, 0 above.
            builder.AppendFormat("backcolor=\"{0}\" ", (BackColor.IsEmpty ? -1 : ColorTranslator.ToOle(BackColor)));
            builder.AppendFormat("text_style=\"{0}\" ", Convert.ToInt32(TextStyle));
            builder.AppendFormat("font_size=\"{0}\" ", FontSize);
            builder.AppendFormat("supp_zeros=\"{0}\" ", 0);
            // This attribute is spelled with spaces around "=", unlike the others. The opening tag
            // ends here with "> ".
            builder.AppendFormat("AffectsFormMode = \"{0}\" > ", (AffectsFormMode ? 1 : 0));

            // The AutoManagedAttribute wrapper is always written, even when it ends up holding no
            // Attribute element.
            builder.Append("<AutoManagedAttribute>");
            // The visible rule is written only if at least one mode was set. Once written, any
            // mode still null counts as true, so setting only VisibleInFindMode = false yields
            // modeAdd 2, modeFind 0, modeOk 2.
            if (VisibleInAddMode != null || VisibleInFindMode != null || VisibleInOkMode != null)
            {
                bool vAdd = VisibleInAddMode ?? true;
                bool vFind = VisibleInFindMode ?? true;
                bool vOk = VisibleInOkMode ?? true;
                // A true mode becomes 2 and a false one becomes 0. The values are concatenated
                // into the string before AppendFormat, so the string must not contain braces.
                builder.AppendFormat("<Attribute id=\"1\" description=\"visible\" modeAdd=\"" + (vAdd ? 2 : 0) + "\" modeFind=\"" + (vFind ? 2 : 0) + "\" modeOk=\"" + (vOk ? 2 : 0) + "\"/>");
            }
            // Same rule as visibility: the editable element appears only if some mode is non-null,
            // and null modes count as true.
            if (EditableInAddMode != null || EditableInFindMode != null || EditableInOkMode != null)
            {
                bool ediAdd = EditableInAddMode ?? true;
                bool ediFind = EditableInFindMode ?? true;
                bool ediOk = EditableInOkMode ?? true;
                builder.AppendFormat("<Attribute id=\"2\" description=\"editable\" modeAdd=\"" + (ediAdd ? 2 : 0) + "\" modeFind=\"" + (ediFind ? 2 : 0) + "\" modeOk=\"" + (ediOk ? 2 : 0) + "\"/>");
            }
            builder.Append("</AutoManagedAttribute>");
            // Placeholder that each subclass replaces in GetAsXml. If it is not replaced, the
            // literal text stays inside the item.
            builder.Append("$SPECIFIC$");
            builder.Append("</item>");
            return builder.ToString();
        }

        /// <summary>
        /// Replaces the characters that are illegal in xml with their predefined xml entities
        /// </summary>
        /// <param name="data">The data. A combination of the 5 predefined values in xml inclues
        /// <list type="table">
        /// <listheader>
        ///     <term>Non xml</term>
        ///     <description>xml sanitized</description>
        /// </listheader>
        /// <item>
        /// <term>&amp;</term>
        /// <description>&amp;amp;</description>
        /// </item>
        /// <item>
        /// <term>&lt;</term>
        /// <description>&amp;lt;</description>
        /// </item>
        /// <item>
        /// <term>&gt;</term>
        /// <description>&amp;gt;</description>
        /// </item>
        /// <item>
        /// <term>&quot;</term>
        /// <description>&amp;quot;</description>
        /// </item>
        /// <item>
        /// <term>'</term>
        /// <description>&amp;apos;</description>
        /// </item>
        /// </list>
        /// </param>
        protected string TransformIllegalXmlChars(string data)
        {
            // The order matters. The first four entities use the $AND$ marker, and only after that
            // are raw "&" characters escaped. If "&" were escaped first, the ampersands in the new
            // entities would be escaped again. Example: a<b&c becomes a&lt;b&amp;c. A null
            // argument throws.
            return data
                .Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;")
                .Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;")
                .Replace("$AND$","&");
        }

        #region PlaceBelow Methods

        /// <summary>
        /// Places the Item below the specified item.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="baseItemUid">The base item uid.</param>
        /// <param name="spacing">The spacing.</param>
        public void PlaceBelow(B1Form eventForm, string baseItemUid, int spacing) {
            // Reads the live item's geometry at call time. Later moves of that item are not
            // followed.
            var baseItem = eventForm.GetItem(baseItemUid);
            Left = baseItem.Left;
            // The new Top is under the base item's bottom edge. For example, Top 20, Height 14 and
            // spacing 5 give 39.
            Top = baseItem.Top + baseItem.Height + spacing;
        }

        /// <summary>
        /// Places the Item below the specified item.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="baseItemUid">The base item uid.</param>
        public void PlaceBelow(B1Form eventForm, string baseItemUid) {
            // Same as the spacing overload with a gap of 1.
            var baseItem = eventForm.GetItem(baseItemUid);
            Left = baseItem.Left;
            Top = baseItem.Top + baseItem.Height + 1;
        }

        /// <summary>
        /// Places the Item below the specified item.
        /// </summary>
        /// <param name="baseItem">The base item.</param>
        /// <param name="spacing">The spacing.</param>
        public void PlaceBelow(XmlItem baseItem, int spacing) {
            // Left edges are aligned. The item's own size is not used.
            Left = baseItem.Left;
            Top = baseItem.Top + baseItem.Height + spacing;
        }

        /// <summary>
        /// Places the Item below the specified item.
        /// </summary>
        /// <param name="baseItem">The base item.</param>
        public void PlaceBelow(XmlItem baseItem) {
            Left = baseItem.Left;
            Top = baseItem.Top + baseItem.Height + 1;
        }

        #endregion 

        #region PlaceAbove Methods

        /// <summary>
        /// Places the Item above the specified item.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="baseItemUid">The base item uid.</param>
        /// <param name="spacing">The spacing.</param>
        public void PlaceAbove(B1Form eventForm, string baseItemUid, int spacing) {
            // Uses this item's own Height, so set Height before calling.
            var baseItem = eventForm.GetItem(baseItemUid);
            Left = baseItem.Left;
            // The bottom of this item ends spacing above the base's top. For example, base Top
            // 100, Height 14 and spacing 5 give 81. The result can be negative.
            Top = baseItem.Top - Height - spacing;
        }

        /// <summary>
        /// Places the Item above the specified item.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="baseItemUid">The base item uid.</param>
        public void PlaceAbove(B1Form eventForm, string baseItemUid) {
            var baseItem = eventForm.GetItem(baseItemUid);
            Left = baseItem.Left;
            // The default gap above is 1, matching PlaceBelow.
            Top = baseItem.Top - Height - 1;
        }

        /// <summary>
        /// Places the Item above the specified item.
        /// </summary>
        /// <param name="baseItem">The base item.</param>
        /// <param name="spacing">The spacing.</param>
        public void PlaceAbove(XmlItem baseItem, int spacing) {
            Left = baseItem.Left;
            Top = baseItem.Top - Height - spacing;
        }

        /// <summary>
        /// Places the Item above the specified item.
        /// </summary>
        /// <param name="baseItem">The base item.</param>
        public void PlaceAbove(XmlItem baseItem) {
            Left = baseItem.Left;
            Top = baseItem.Top - Height - 1;
        }

        #endregion

        #region PlaceRightTo Methods

        /// <summary>
        /// Places the Item to the right of the specified item.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="baseItemUid">The base item uid.</param>
        /// <param name="spacing">The spacing.</param>
        public void PlaceRightTo(B1Form eventForm, string baseItemUid, int spacing) {
            var baseItem = eventForm.GetItem(baseItemUid);
            // For example, base Left 10 and Width 100 with spacing 5 give Left 115. Tops are
            // aligned.
            Left = baseItem.Left + baseItem.Width + spacing;
            Top = baseItem.Top;
        }

        /// <summary>
        /// Places the Item to the right of the specified item.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="baseItemUid">The base item uid.</param>
        public void PlaceRightTo(B1Form eventForm, string baseItemUid) {
            var baseItem = eventForm.GetItem(baseItemUid);
            // The default gap to the right is 15, unlike 1 vertically and 3 to the left.
            Left = baseItem.Left + baseItem.Width + 15;
            Top = baseItem.Top;
        }

        /// <summary>
        /// Places the Item to the right of the specified item.
        /// </summary>
        /// <param name="baseItem">The base item.</param>
        /// <param name="spacing">The spacing.</param>
        public void PlaceRightTo(XmlItem baseItem, int spacing) {
            Left = baseItem.Left + baseItem.Width + spacing;
            Top = baseItem.Top;
        }

        /// <summary>
        /// Places the Item to the right of the specified item.
        /// </summary>
        /// <param name="baseItem">The base item.</param>
        public void PlaceRightTo(XmlItem baseItem) {
            Left = baseItem.Left + baseItem.Width + 15;
            Top = baseItem.Top;
        }

        #endregion

        #region PlaceLeftTo Methods

        /// <summary>
        /// Places the Item to the left of the specified item.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="baseItemUid">The base item uid.</param>
        /// <param name="spacing">The spacing.</param>
        public void PlaceLeftTo(B1Form eventForm, string baseItemUid, int spacing) {
            var baseItem = eventForm.GetItem(baseItemUid);
            // Uses this item's own Width, so set Width before calling. For example, base Left 200,
            // Width 80 and spacing 5 give 115.
            Left = baseItem.Left - Width - spacing;
            Top = baseItem.Top;
        }

        /// <summary>
        /// Places the Item to the left of the specified item.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="baseItemUid">The base item uid.</param>
        public void PlaceLeftTo(B1Form eventForm, string baseItemUid) {
            var baseItem = eventForm.GetItem(baseItemUid);
            // The default gap to the left is 3.
            Left = baseItem.Left - Width - 3;
            Top = baseItem.Top;
        }

        /// <summary>
        /// Places the Item to the left of the specified item.
        /// </summary>
        /// <param name="baseItem">The base item.</param>
        /// <param name="spacing">The spacing.</param>
        public void PlaceLeftTo(XmlItem baseItem, int spacing) {
            // The result may be negative if the base is near the left edge. It is not clamped.
            Left = baseItem.Left - Width - spacing;
            Top = baseItem.Top;
        }

        /// <summary>
        /// Places the Item to the left of the specified item.
        /// </summary>
        /// <param name="baseItem">The base item.</param>
        public void PlaceLeftTo(XmlItem baseItem) {
            Left = baseItem.Left - Width - 3;
            Top = baseItem.Top;
        }

        #endregion

        #region Misc Positioning Methods 

        /// <summary>
        /// Moves the Item off-screen.
        /// </summary>
        public void MoveOffScreen() {
            // Top is fixed far above the form. Left takes the shared next slot.
            Left = _offScreenNextLeft;
            Top = -5000;
            // Moves the shared slot past this item plus 1, so that with Width 100 the next parked
            // item starts at -4899. Width changed after parking can make items overlap.
            _offScreenNextLeft += Width + 1;
        }

        /// <summary>
        /// Moves Item right, down, to left/above if negative.
        /// </summary>
        /// <param name="rightMove">The right move.</param>
        /// <param name="topMove">The top move.</param>
        public void Move(int rightMove, int topMove) {
            // Relative shift. Negative values move left or up, and nothing stops the result from
            // going negative.
            Left += rightMove;
            Top += topMove;
        }

        #endregion

        /// <summary>
        /// Returns an XML representation of the object.
        /// </summary>
        public abstract string GetAsXml();

        #endregion
    }
}
