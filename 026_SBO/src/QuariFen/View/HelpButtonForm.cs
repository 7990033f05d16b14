/*
 * Shows help for one item in a small floating window beside its form, with a bold header, a
 * read-only message area, an optional picture, and buttons. The constructor keeps the parent form
 * UID and the link, builds the layout through DesignForm unless it was loaded from XML, then fills
 * the texts and positions the window under a freeze. EventItem handles this form's presses:
 * "BOY_4" opens the stored link, and "BOY_7" closes the window and activates menu item 275. It
 * does the latter only if the parent form is still open; otherwise it shows a status-bar warning.
 */
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.QuariFen.View
{
    [B1Form(FormType, B1EventTypes.ItemPressed)]
    public class HelpButtonForm : ModuleFormAdapterEx 
    {
        public const string FormType = "BOY_B1UP_HELP";

        /// <summary>
        /// Read only by the "Full Help" handler, to check that the parent form still exists.
        /// </summary>
        private readonly string _parentFormUid;
        private readonly string _moreInformation;

        /// <summary>
        /// Shows the help text of one item next to its form: left at the given position, top 
        /// at the form's top plus the item's top, kept within the form's height.
        /// </summary>
        public HelpButtonForm(string parentFormUid, string header, string message, string moreInformationLink, string imagePath,
            int parentTop, int left, int parentHeight, int itemTop)
            : base(header, SAPbouiCOM.BoFormBorderStyle.fbs_Floating, 290, 330)
        {
            _parentFormUid = parentFormUid;
            _moreInformation = moreInformationLink;
            DesignForm();
            using (Freeze())
            {
                Title = header;
                StaticTexts["BOY_1"].Caption = header;
                UserDatasources["BOY_3"].ValueAsString = message;
                // With a null or empty path the picture box keeps its empty picture.
                if (!string.IsNullOrEmpty(imagePath))
                {
                    PictureBoxes["BOY_6"].Picture = imagePath;
                }

                Left = left;
                // Clamps the vertical offset to between 0 and parentHeight minus this window's
                // height. With parentTop 100, itemTop 500, parentHeight 600 and Height 330, the
                // offset is min(500, 270) = 270, giving Top 370. If parentHeight is below Height,
                // the minimum is negative and Max pins the window to parentTop.
                Top = parentTop + System.Math.Max(0, System.Math.Min(itemTop, parentHeight - Height));
            }
        }

        private void DesignForm()
        {
            if (LoadedFromXml()) return;

            // The message goes into this 6400-length text source; the disabled text area bound to
            // it shows the message without allowing edits.
            UserDatasources.Add("BOY_3", SAPbouiCOM.BoDataType.dt_TEXT, 6400);

            var staticTextMessage = StaticTexts.Add("BOY_1", "", 205);
            staticTextMessage.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
            var editTextSecret = EditTexts.AddTextArea("BOY_2", "", UserDatasources["BOY_3"].Uid, 255, 280, true);
            editTextSecret.Enabled = false;

            Buttons.Add("BOY_4", SboTranslation.MoreInformation, 100);
            var buttonFullHelp = Buttons.Add("BOY_7", "Full Help", 50, 14);
            
            PictureBoxes.Add("BOY_6", "", 255, 150);
            PictureBoxes.Add("X", "", 5, 9).Visible = false;

            staticTextMessage.Move(5, 5);
            editTextSecret.PlaceBelow(staticTextMessage);
            buttonFullHelp.PlaceRightTo(staticTextMessage);

            // The OK button uses the item ID "1".
            Buttons.Add("1", SboTranslation.Ok);
            SaveToXML();
        }
        
        public override void EventItem(B1ItemEvent pVal)
        {
            // The base handler runs first, before this form's own button logic.
            base.EventItem(pVal);

            // Only events from this form type are handled here.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed("BOY_4"))
                {
                    ExternalLauncher.Run(_moreInformation);
                    // Clearing BubbleEvent stops any further processing of the press.
                    pVal.BubbleEvent = false;
                    return;
                }

                if (pVal.IsItemPressed("BOY_7"))
                {
                    pVal.BubbleEvent = false;

                    if (B1Form.IsFormOpen(_parentFormUid, true))
                    {
                        // This window closes before the menu item is activated.
                        Close();
                        B1MenuItem.ActivateMenuItem("275");
                    }
                    else
                    {
                        Notification.StatusbarWarning("Parent window was closed - can't show full help");
                    }
                }
            }
        }
    }
}
