/*
 * Holds two data classes for forms. DynamicKeywordItem ties the UI items built for one keyword
 * (label, data item, linked button and document type combo box) to the keyword text, its type and
 * an item prefix. FormData records which root type and key a form shows, and optionally which
 * object type and object key. Neither class changes after construction.
 */
namespace B1DocumentManager.Model
{
    public class DynamicKeywordItem
    {
        #region Constructors

        public DynamicKeywordItem(KeywordType keywordType, SBO.UI.FormItems.B1StaticText staticText, SBO.UI.FormItems.B1Item dataItem, SBO.UI.FormItems.B1LinkedButton linkedButton, SBO.UI.FormItems.B1ComboBox documentTypeCombobox, string itemPrefix, string keyword)
        {
            DataItem = dataItem;
            Keyword = keyword;
            ItemPrefix = itemPrefix;
            KeywordType = keywordType;
            DocumentTypeCombobox = documentTypeCombobox;
            StaticText = staticText;
            LinkedButton = linkedButton;
        }

        #endregion

        #region Properties

        public string Keyword { get; private set; }

        public KeywordType KeywordType { get; private set; }

        public SBO.UI.FormItems.B1ComboBox DocumentTypeCombobox { get; private set; }

        public SBO.UI.FormItems.B1Item DataItem { get; private set; }

        public SBO.UI.FormItems.B1StaticText StaticText { get; private set; }

        public SBO.UI.FormItems.B1LinkedButton LinkedButton { get; private set; }

        public string ItemPrefix { get; private set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Builds a new edit text wrapper around DataItem.InnerItem on each call. The wrapper is
        /// tied to the form passed in, not to one stored here.
        /// </summary>
        public SBO.UI.FormItems.B1EditText GetDataItemAsEditText(SBO.UI.B1Form eventForm)
        {
            return new SBO.UI.FormItems.B1EditText(DataItem.InnerItem, eventForm);
        }

        /// <summary>
        /// Works like GetDataItemAsEditText, but returns a new combo box wrapper around the same
        /// inner item on each call.
        /// </summary>
        public SBO.UI.FormItems.B1ComboBox GetDataItemAsComboBox(SBO.UI.B1Form eventForm)
        {
            return new SBO.UI.FormItems.B1ComboBox(DataItem.InnerItem, eventForm);
        }

        #endregion Public methods
    }

    public class FormData
    {
        #region Constructors

        public FormData(RootType rootType, string key, string objectType, string objectKey)
        {
            RootType = rootType;
            Key = key;
            ObjectType = objectType;
            ObjectKey = objectKey;
        }

        /// <summary>
        /// Forms that are no business object give only the root type and key.
        /// </summary>
        public FormData(RootType rootType, string key) : this(rootType, key, string.Empty, string.Empty)
        {
        }

        #endregion

        #region Properties
        
        public RootType RootType { get; private set; }
        public string Key { get; private set; }
        /// <summary>
        /// After the short constructor, ObjectType and ObjectKey are empty strings, not null.
        /// </summary>
        public string ObjectType { get; private set; }
        public string ObjectKey { get; private set; }

        #endregion Properties

    }
}
