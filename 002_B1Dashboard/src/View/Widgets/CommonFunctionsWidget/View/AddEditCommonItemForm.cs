/*
 * A dialog that edits a CommonItem in place. The constructor stores the item and its target type
 * and applies translated captions, mirroring the layout for Hebrew. Load then fills the caption,
 * target, icon list and type list from the item. The type combo and the select-target button
 * change the target fields while the dialog is open. OK copies the field values back onto the item
 * and closes with DialogResult.OK only when both caption and target are non-blank.
 */
using System;
using System.Windows.Forms;
using B1Dashboard.IXVONIX;
using B1Dashboard.Properties;
using B1Dashboard.View.Widgets.CommonFunctionsWidget.Model;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Shortcut = DevExpress.XtraEditors.Controls.Shortcut;

namespace B1Dashboard.View.Widgets.CommonFunctionsWidget.View
{
    public partial class AddEditCommonItemForm : Form
    {
        /// <summary>
        /// The caller's object, which OK changes in place; the form never creates or replaces it.
        /// </summary>
        public CommonItem CommonItem { get; }

        /// <summary>
        /// Type currently chosen for the item. It starts as the item's own type, changes only when
        /// the type combo picks a different type, and is copied onto the item by OK.
        /// </summary>
        private CommonItemTargetType _targetType;

        public AddEditCommonItemForm(CommonItem commonItem)
        {
            CommonItem = commonItem;
            _targetType = commonItem.TargetType;

            // Captions are assigned after InitializeComponent because the designer code sets fixed
            // English texts that would otherwise overwrite them; the OK button keeps its designer
            // text.
            InitializeComponent();

            labelControlType.Text = SBO.QuariFen.LRF.SboTranslation.Type;
            labelControlTarget.Text = Translation.Target;
            labelControlCaption.Text = SBO.QuariFen.LRF.SboTranslation.Title;
            simpleButtonCancel.Text = SBO.QuariFen.LRF.SboTranslation.Cancel;
            simpleButtonSelectTarget.Text = Translation.SelectTarget;

            // RightToLeft alone only reverses text inside controls; RightToLeftLayout is also set
            // so the form's own layout is mirrored.
            if (SBO.QuariFen.Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew) {
                RightToLeft = RightToLeft.Yes;
                RightToLeftLayout = true;
            }
        }

        /// <summary>
        /// Pairs an enum value with a display caption. ToString returns the caption, so the combo
        /// shows readable text while SelectedItem still yields the enum value through Type.
        /// </summary>
        private class TargetType
        {
            public CommonItemTargetType Type { get; }
            public string Caption { get; }

            public TargetType(CommonItemTargetType type, string caption)
            {
                Type = type;
                Caption = caption;
            }

            public override string ToString() => Caption;
        }

        /// <summary>
        /// The bitmap is appended first, so Images.Count - 1 is its index; for example, the first
        /// call leaves Count at 1 and the item gets image 0. Items therefore line up with images
        /// only if every image is added through this method, in order. Description is cleared so
        /// the dropdown shows the icon without text.
        /// </summary>
        private void AddImage(ImageCollection imageCollection, System.Drawing.Bitmap bitmap, string description)
        {
            imageCollection.AddImage(bitmap);
            var item = new ImageComboBoxItem(description, imageCollection.Images.Count - 1) { Description = "" };
            imageComboBoxEditIcon.Properties.Items.Add(item);
        }

        /// <summary>
        /// The edit values go through ?.ToString(), so an empty editor gives null, which the
        /// whitespace check below rejects. IconId becomes null when no icon item is selected.
        /// </summary>
        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            CommonItem.TargetType = _targetType;
            CommonItem.Target = textEditTarget.EditValue?.ToString();
            CommonItem.IconId = (imageComboBoxEditIcon.SelectedItem as ImageComboBoxItem)?.Value as string;
            CommonItem.Caption = textEditCaption.EditValue?.ToString();

            // On a blank caption or target the handler returns without setting DialogResult, so
            // the dialog stays open for correction.
            if (string.IsNullOrWhiteSpace(CommonItem.Caption) || string.IsNullOrWhiteSpace(CommonItem.Target)) {
                MessageBox.Show(Translation.PleaseProvideAsMinimumACaptionAndATarget);
                return;
            }

            // DialogResult is set before Close so that ShowDialog returns OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The designer gives this button DialogResult.Cancel, so a modal dialog already closes
        /// with Cancel; Close here covers a form shown without ShowDialog.
        /// </summary>
        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Reads the type from the combo's current selection rather than from _targetType, and does
        /// nothing when no type is selected.
        /// </summary>
        private void simpleButtonSelectTarget_Click(object sender, EventArgs e)
        {
            var targetType = (comboBoxEditType.SelectedItem as TargetType)?.Type;
            if (targetType == null) {
                return;
            }

            switch (targetType.Value) {
                case CommonItemTargetType.MenuItem: {
                    // The current target text is handed to the chooser. On OK both target and
                    // caption are overwritten with the chosen menu's Uid and caption, replacing
                    // any caption the user typed.
                    var chooseMenu = new ChooseMenuItemForm(textEditTarget.EditValue?.ToString());
                    // Any result other than OK leaves both fields unchanged.
                    if (chooseMenu.ShowDialog() != DialogResult.OK) {
                        break;
                    }

                    var selectedItem = chooseMenu.SelectedMenu;
                    textEditTarget.EditValue = selectedItem.Uid;
                    textEditCaption.EditValue = selectedItem.Caption;
                    break;
                }
                case CommonItemTargetType.UniversalFunction: {
                    // Same flow as the menu case, but the target is the function's Code and the
                    // caption its Name.
                    var chooseUniversalFunction = new ChooseUniversalFunctionForm(textEditTarget.EditValue?.ToString());
                    if (chooseUniversalFunction.ShowDialog() == DialogResult.OK) {
                        var selectedItem = chooseUniversalFunction.SelectedUniversalFunction;
                        textEditTarget.EditValue = selectedItem.Code;
                        textEditCaption.EditValue = selectedItem.Name;
                    }

                    break;
                }
            }
        }

        private void AddEditCommonItemForm_Load(object sender, EventArgs e)
        {
            // An Order of -1 marks an item not yet placed, so the title reads as adding; any other
            // value reads as editing.
            Text = CommonItem.Order == -1 ? Translation.AddShortcut : Translation.EditShortcut;

            var imageCollection = CreateImageCollection();
            // The image collection is attached before any item is selected so that the selected
            // icon can be drawn.
            imageComboBoxEditIcon.Properties.SmallImages = imageCollection;

            textEditCaption.EditValue = CommonItem.Caption;
            textEditTarget.EditValue = CommonItem.Target;

            imageComboBoxEditIcon.Properties.DropDownRows = 25;
            // The first icon is the default. The lookup by IconId replaces it only when a matching
            // item exists, so a null or unknown IconId keeps icon 0.
            imageComboBoxEditIcon.SelectedIndex = 0;
            var iconItem = imageComboBoxEditIcon.Properties.Items.GetItem(CommonItem.IconId);
            if (iconItem != null) {
                imageComboBoxEditIcon.SelectedItem = iconItem;
            }

            // The insertion order fixes the indices used in the switch below: MenuItem at 0,
            // UniversalFunction at 1. Reordering these lines requires changing both indices.
            comboBoxEditType.Properties.Items.Add(new TargetType(CommonItemTargetType.MenuItem, Translation.Menu));
            comboBoxEditType.Properties.Items.Add(new TargetType(
                CommonItemTargetType.UniversalFunction,
                Translation.UniversalFunction));

            // Setting SelectedIndex raises SelectedValueChanged. The target loaded above is set
            // first and survives because the handler sees the same type. Any TargetType other than
            // these two makes Load throw ArgumentOutOfRangeException.
            switch (CommonItem.TargetType) {
                case CommonItemTargetType.MenuItem:
                    comboBoxEditType.SelectedIndex = 0;
                    break;
                case CommonItemTargetType.UniversalFunction:
                    comboBoxEditType.SelectedIndex = 1;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A new collection is built on each call. The AddImage order determines both the image
        /// indices and the dropdown order, and the first entry added becomes the default icon
        /// chosen in Load.
        /// </summary>
        private ImageCollection CreateImageCollection()
        {
            var imageCollection = new ImageCollection();
            AddImage(imageCollection, Resources.icon, "*icon*");
            AddImage(imageCollection, Resources.icon_businesspartner, "*icon_businesspartner*");
            AddImage(imageCollection, Resources.icon_product, "*icon_product*");
            AddImage(imageCollection, Resources.icon_product2, "*icon_product2*");
            AddImage(imageCollection, Resources.icon_products, "*icon_products*");
            AddImage(imageCollection, Resources.icon_products2, "*icon_products2*");
            AddImage(imageCollection, Resources.icon_order, "*icon_order*");
            AddImage(imageCollection, Resources.icon_order2, "*icon_order2*");
            AddImage(imageCollection, Resources.icon_sale, "*icon_sale*");
            AddImage(imageCollection, Resources.icon_chart, "*icon_chart*");
            AddImage(imageCollection, Resources.icon_chart2, "*icon_chart2*");
            AddImage(imageCollection, Resources.icon_chart3, "*icon_chart3*");
            AddImage(imageCollection, Resources.icon_chart4, "*icon_chart4*");
            AddImage(imageCollection, Resources.icon_chart5, "*icon_chart5*");
            AddImage(imageCollection, Resources.icon_chart6, "*icon_chart6*");
            AddImage(imageCollection, Resources.icon_chart7, "*icon_chart7*");
            AddImage(imageCollection, Resources.icon_chart8, "*icon_chart8*");
            AddImage(imageCollection, Resources.icon_chart9, "*icon_chart9*");
            AddImage(imageCollection, Resources.icon_chart10, "*icon_chart10*");
            AddImage(imageCollection, Resources.icon_chart11, "*icon_chart11*");
            AddImage(imageCollection, Resources.icon_chart12, "*icon_chart12*");
            AddImage(imageCollection, Resources.icon_chart13, "*icon_chart13*");
            AddImage(imageCollection, Resources.icon_chart_down, "*icon_chart_down*");
            AddImage(imageCollection, Resources.icon_barcode, "*icon_barcode*");
            AddImage(imageCollection, Resources.icon_buy, "*icon_buy*");
            AddImage(imageCollection, Resources.icon_attachment, "*icon_attachment*");
            AddImage(imageCollection, Resources.icon_award, "*icon_award*");
            AddImage(imageCollection, Resources.icon_brand, "*icon_brand*");
            AddImage(imageCollection, Resources.icon_calculate, "*icon_calculate*");
            AddImage(imageCollection, Resources.icon_calendar, "*icon_calendar*");
            AddImage(imageCollection, Resources.icon_card, "*icon_card*");
            AddImage(imageCollection, Resources.icon_cart, "*icon_cart*");
            AddImage(imageCollection, Resources.icon_change, "*icon_change*");
            AddImage(imageCollection, Resources.icon_comment, "*icon_comment*");
            AddImage(imageCollection, Resources.icon_contact, "*icon_contact*");
            AddImage(imageCollection, Resources.icon_contact2, "*icon_contact2*");
            AddImage(imageCollection, Resources.icon_copy, "*icon_copy*");
            AddImage(imageCollection, Resources.icon_copy2, "*icon_copy2*");
            AddImage(imageCollection, Resources.icon_copy3, "*icon_copy3*");
            AddImage(imageCollection, Resources.icon_costanalysis, "*icon_costanalysis*");
            AddImage(imageCollection, Resources.icon_country, "*icon_country*");
            AddImage(imageCollection, Resources.icon_cube, "*icon_cube*");
            AddImage(imageCollection, Resources.icon_currency, "*icon_currency*");
            AddImage(imageCollection, Resources.icon_currency2, "*icon_currency2*");
            AddImage(imageCollection, Resources.icon_delete, "*icon_delete*");
            AddImage(imageCollection, Resources.icon_delete2, "*icon_delete2*");
            AddImage(imageCollection, Resources.icon_delivery, "*icon_delivery*");
            AddImage(imageCollection, Resources.icon_department, "*icon_department*");
            AddImage(imageCollection, Resources.icon_document, "*icon_document*");
            AddImage(imageCollection, Resources.icon_documentmap, "*icon_documentmap*");
            AddImage(imageCollection, Resources.icon_employee, "*icon_employee*");
            AddImage(imageCollection, Resources.icon_file, "*icon_file*");
            AddImage(imageCollection, Resources.icon_formula, "*icon_formula*");
            AddImage(imageCollection, Resources.icon_gantt, "*icon_gantt*");
            AddImage(imageCollection, Resources.icon_gear, "*icon_gear*");
            AddImage(imageCollection, Resources.icon_gear2, "*icon_gear2*");
            AddImage(imageCollection, Resources.icon_hands, "*icon_hands*");
            AddImage(imageCollection, Resources.icon_help, "*icon_help*");
            AddImage(imageCollection, Resources.icon_history, "*icon_history*");
            AddImage(imageCollection, Resources.icon_info, "*icon_info*");
            AddImage(imageCollection, Resources.icon_insertcomment, "*icon_insertcomment*");
            AddImage(imageCollection, Resources.icon_kpi, "*icon_kpi*");
            AddImage(imageCollection, Resources.icon_mail, "*icon_mail*");
            AddImage(imageCollection, Resources.icon_mail2, "*icon_mail2*");
            AddImage(imageCollection, Resources.icon_mail3, "*icon_mail3*");
            AddImage(imageCollection, Resources.icon_mailmerge, "*icon_mailmerge*");
            AddImage(imageCollection, Resources.icon_map, "*icon_map*");
            AddImage(imageCollection, Resources.icon_message, "*icon_message*");
            AddImage(imageCollection, Resources.icon_navigation, "*icon_navigation*");
            AddImage(imageCollection, Resources.icon_newcontact, "*icon_newcontact*");
            AddImage(imageCollection, Resources.icon_newproduct, "*icon_newproduct*");
            AddImage(imageCollection, Resources.icon_newsales, "*icon_newsales*");
            AddImage(imageCollection, Resources.icon_newtask, "*icon_newtask*");
            AddImage(imageCollection, Resources.icon_newtask2, "*icon_newtask2*");
            AddImage(imageCollection, Resources.icon_note, "*icon_note*");
            AddImage(imageCollection, Resources.icon_notes, "*icon_notes*");
            AddImage(imageCollection, Resources.icon_notes2, "*icon_notes2*");
            AddImage(imageCollection, Resources.icon_permission, "*icon_permission*");
            AddImage(imageCollection, Resources.icon_person, "*icon_person*");
            AddImage(imageCollection, Resources.icon_persondetails, "*icon_persondetails*");
            AddImage(imageCollection, Resources.icon_phone, "*icon_phone*");
            AddImage(imageCollection, Resources.icon_phone2, "*icon_phone2*");
            AddImage(imageCollection, Resources.icon_phone3, "*icon_phone3*");
            AddImage(imageCollection, Resources.icon_pivot, "*icon_pivot*");
            AddImage(imageCollection, Resources.icon_print, "*icon_print*");
            AddImage(imageCollection, Resources.icon_report, "*icon_report*");
            AddImage(imageCollection, Resources.icon_report2, "*icon_report2*");
            AddImage(imageCollection, Resources.icon_rules, "*icon_rules*");
            AddImage(imageCollection, Resources.icon_saleitem, "*icon_saleitem*");
            AddImage(imageCollection, Resources.icon_sales, "*icon_sales*");
            AddImage(imageCollection, Resources.icon_salesanalysis, "*icon_salesanalysis*");
            AddImage(imageCollection, Resources.icon_salesreport, "*icon_salesreport*");
            AddImage(imageCollection, Resources.icon_schedule, "*icon_schedule*");
            AddImage(imageCollection, Resources.icon_schedule2, "*icon_schedule2*");
            AddImage(imageCollection, Resources.icon_search, "*icon_search*");
            AddImage(imageCollection, Resources.icon_settings, "*icon_settings*");
            AddImage(imageCollection, Resources.icon_skype, "*icon_skype*");
            AddImage(imageCollection, Resources.icon_star, "*icon_star*");
            AddImage(imageCollection, Resources.icon_star2, "*icon_star2*");
            AddImage(imageCollection, Resources.icon_status, "*icon_status*");
            AddImage(imageCollection, Resources.icon_status2, "*icon_status2*");
            AddImage(imageCollection, Resources.icon_suggestion, "*icon_suggestion*");
            AddImage(imageCollection, Resources.icon_support, "*icon_support*");
            AddImage(imageCollection, Resources.icon_tag, "*icon_tag*");
            AddImage(imageCollection, Resources.icon_tag2, "*icon_tag2*");
            AddImage(imageCollection, Resources.icon_tag3, "*icon_tag3*");
            AddImage(imageCollection, Resources.icon_task, "*icon_task*");
            AddImage(imageCollection, Resources.icon_task2, "*icon_task2*");
            AddImage(imageCollection, Resources.icon_task3, "*icon_task3*");
            AddImage(imageCollection, Resources.icon_task4, "*icon_task4*");
            AddImage(imageCollection, Resources.icon_task5, "*icon_task5*");
            AddImage(imageCollection, Resources.icon_text, "*icon_text*");
            AddImage(imageCollection, Resources.icon_thumbsup, "*icon_thumbsup*");
            AddImage(imageCollection, Resources.icon_time, "*icon_time*");
            AddImage(imageCollection, Resources.icon_time2, "*icon_time2*");
            AddImage(imageCollection, Resources.icon_user, "*icon_user*");
            AddImage(imageCollection, Resources.icon_world, "*icon_world*");
            AddImage(imageCollection, Resources.icon_youtube, "*icon_youtube*");
            return imageCollection;
        }

        private void comboBoxEditType_SelectedValueChanged(object sender, EventArgs e)
        {
            var selectedTargetType = (comboBoxEditType.SelectedItem as TargetType)?.Type;
            // This also fires when Load selects the item's existing type; since that type equals
            // the type already held, the stored target is kept instead of being cleared.
            if (selectedTargetType == null || selectedTargetType == _targetType)
            {
                return;
            }

            // On a real change, the new type is recorded and the target text is emptied so that a
            // target picked for the previous type is not saved with the new one. The caption is
            // left as it was.
            _targetType = selectedTargetType.Value;
            textEditTarget.Text = string.Empty;
        }
    }
}
