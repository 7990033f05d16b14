using System;
using System.Runtime.CompilerServices;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Serves as object representation of button form item on xml
    /// </summary>
    public class XmlButton : XmlItem
    {
        private string _caption;
        private BoButtonTypes _buttontype;
        private string _image;
        private string _chooseFromListUid;

        #region Properties

        /// <summary>
        /// Button caption
        /// </summary>
        public string Caption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _caption; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _caption = value; }
        }

        /// <summary>
        /// Button type
        /// </summary>
        public BoButtonTypes ButtonType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _buttontype; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _buttontype = value; }
        }

        /// <summary>
        /// Button image path\file
        /// </summary>
        public string Image
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _image; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _image = value; }
        }

        /// <summary>
        /// Choose from list unique id associated with thes button
        /// </summary>
        public string ChooseFromListUid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _chooseFromListUid; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _chooseFromListUid = value; }
        }

        #endregion

        #region XmlItem Members

        /// <summary>
        /// Initializes an instance of class
        /// </summary>
        /// <param name="uniqueId">unique id</param>
        /// <param name="caption">button caption</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlButton(string uniqueId, string caption)
            : base(BoFormItemTypes.it_BUTTON, uniqueId)
        {
            // ButtonType is not set in any constructor, so it keeps the enum's default value until
            // a caller assigns it.
            Caption = caption;
        }

        /// <summary>
        /// Initializes an instance of class
        /// </summary>
        /// <param name="uniqueId">unique id</param>
        /// <param name="caption">button caption</param>
        /// <param name="width">button width</param>
        /// <param name="height">button height</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlButton(string uniqueId, string caption, int width, int height)
            : this(uniqueId, caption)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Initializes an instance of class
        /// </summary>
        /// <param name="panelevel">button pane level</param>
        /// <param name="uniqueId">unique id</param>
        /// <param name="caption">button caption</param>
        /// <param name="width">button width</param>
        /// <param name="height">button height</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlButton(int panelevel, string uniqueId, string caption, int width, int height)
            : this(uniqueId, caption, width, height)
        {
            // The button is limited to a single pane by setting FromPane and ToPane to the same
            // level.
            FromPane = panelevel;
            ToPane = panelevel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetAsXml()
        {
            //Support for specific item properties
            var sb = new StringBuilder();
            sb.Append("<specific ");

            // Only caption and image buttons are supported. Any other ButtonType throws
            // ArgumentOutOfRangeException while the XML is being built, not when the property is
            // assigned.
            switch (ButtonType)
            {
                case BoButtonTypes.bt_Caption:
                    // Only the caption is passed through TransformIllegalXmlChars. The image path
                    // and the ChooseFromList uid are written raw.
                    sb.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
                    break;
                case BoButtonTypes.bt_Image:
                    sb.AppendFormat("image=\"{0}\" ", Image);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (!String.IsNullOrEmpty(ChooseFromListUid))
            {
                sb.AppendFormat("ChooseFromListUID=\"{0}\" ", ChooseFromListUid);
            }

            // The button's specific element is self-closing because it never carries a databind
            // child.
            sb.Append("/>");

            return GetBaseXml().Replace("$SPECIFIC$", sb.ToString());
        }

        #endregion

    }
}
