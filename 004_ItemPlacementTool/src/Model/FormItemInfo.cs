/*
 * Holds one form item's settings for the SAP Business One UI API: uid, type, table, field,
 * geometry, panes, placement and link target. The constructor presets an edit type and -1 for
 * every size, position and pane value. The two Get methods derive a shortened uid and a two-letter
 * code from Uid and Type.
 */
using SAPbouiCOM;

namespace ItemPlacementTool.Model
{
    public class FormItemInfo
    {
        private string _description;

        public FormItemInfo()
        {
            Type = BoFormItemTypes.it_EDIT;
            FromPane = -1;
            Height = -1;
            LabelWidth = -1;
            Left = -1;
            Top = -1;
            ToPane = -1;
            Width = -1;
        }

        public string Uid { get; set; }

        public BoFormItemTypes Type { get; set; }

        public string Description
        {
            get { return _description; }
            // Cuts text to 50 characters, so a 60-character value keeps its first 50; value must
            // not be null, since its Length is read.
            set { _description = value.Length > 50 ? value.Substring(0, 50) : value; }
        }

        public string Table { get; set; }

        public string Field { get; set; }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Hide { get; set; }

        public int FromPane { get; set; }

        public int ToPane { get; set; }

        public int LabelWidth { get; set; }
        
        public PlacementType PlacementType { get; set; }
        public string PlacementItem { get; set; }
        public string PlacementLabel { get; set; }

        public int PlacementItemAdditionalTopForLinkedButton { get; set; }

        public string LinkTo { get; set; }


        /// <summary>
        /// Returns at most the first 10 characters of Uid, e.g. ABCDEFGHIJKL gives ABCDEFGHIJ; Uid
        /// must be set.
        /// </summary>
        public string GetLenghtSameUid()
        {
            if (Uid.Length <= 10)
            {
                return Uid;
            }
            
            return Uid.Substring(0, 10);
        }

        /// <summary>
        /// Maps combo box, picture and check box to CB, PI and CK; every other type, edit included,
        /// gives ET.
        /// </summary>
        public string GetIptType()
        {
            switch (Type)
            {
                case BoFormItemTypes.it_COMBO_BOX:
                    return "CB";
                case BoFormItemTypes.it_PICTURE:
                    return "PI";
                case BoFormItemTypes.it_CHECK_BOX:
                    return "CK";
                default:
                    return "ET";
            }
        }
    }
}
