/*
 * Creates button items on the wrapped form and returns them as B1Button wrappers. Every public Add
 * variant funnels into one of two private builders: one for text buttons and one for image
 * buttons. The positioned variants (OK, Cancel, bottom-right, top-right, help) first build the
 * button and then set Top and Left from the form's ClientHeight or Width. The OK variants also
 * make the new button the form's default button. Help buttons get generated UIDs from a counter
 * kept per collection instance, so repeated calls on the same collection do not collide.
 */
using SBO.QuariFen;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    public class ButtonCollection : ItemCollection
    {
        #region Constructors

        public ButtonCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Width and height use -1 to mean "leave the size SAP gives the new item". A null or empty
        /// caption is skipped, and any other caption is passed through
        /// LanguageHandler.PrepareCaption before it is assigned.
        /// </summary>
        private B1Button CreateBasicButton(string itemUid, string caption, int width, int height, int? panelevel)
        {
            var sapItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_BUTTON, panelevel);
            if (!string.IsNullOrEmpty(caption))
            {
                ((SAPbouiCOM.Button)sapItem.Specific).Caption = LanguageHandler.PrepareCaption(caption);
            }

            // The size must be applied here, before the wrapper is returned, because the
            // positioning callers read Width and Height to place the button.
            if (width != -1)
            {
                sapItem.Width = width;
            }

            if (height != -1)
            {
                sapItem.Height = height;
            }

            return new B1Button(sapItem, InnerB1Form);
        }

        /// <summary>
        /// Unlike the text builder, width and height are always applied, because there is no -1
        /// sentinel here. The button type is switched to bt_Image before Image is assigned.
        /// </summary>
        private B1Button CreateBasicButtonImageBtn(string itemUid, string image, int width, int height, int? panelevel)
        {
            var sapItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_BUTTON, panelevel);
            sapItem.Width = width;
            sapItem.Height = height;
            var sapButton = (SAPbouiCOM.Button)sapItem.Specific;
            sapButton.Type = SAPbouiCOM.BoButtonTypes.bt_Image;
            sapButton.Image = image;

            return new B1Button(sapItem, InnerB1Form);
        }

        /// <summary>
        /// These overloads pass -1 for the pane level, whereas the image-button Add passes null.
        /// CreateItem receives whichever value is given.
        /// </summary>
        public B1Button Add(string itemUid, string caption)
        {
            return CreateBasicButton(itemUid, caption, -1, -1, -1);
        }

        public B1Button Add(string itemUid, string caption, int width)
        {
            return CreateBasicButton(itemUid, caption, width, -1, -1);
        }

        public B1Button Add(string itemUid, string caption, int width, int height)
        {
            return CreateBasicButton(itemUid, caption, width, height, -1);
        }

        public B1Button AddImageBtn(string itemUid, string image, int width, int height)
        {
            // A null pane level is passed here, so no pane is requested for the item.
            return CreateBasicButtonImageBtn(itemUid, image, width, height, null);
        }

        public B1Button AddImageBtnToPane(int panelevel, string itemUid, string image, int width, int height)
        {
            return CreateBasicButtonImageBtn(itemUid, image, width, height, panelevel);
        }

        public B1Button AddToPane(int panelevel, string itemUid, string caption)
        {
            return CreateBasicButton(itemUid, caption, -1, -1, panelevel);
        }

        public B1Button AddToPane(int panelevel, string itemUid, string caption, int width)
        {
            return CreateBasicButton(itemUid, caption, width, -1, panelevel);
        }

        public B1Button AddToPane(int panelevel, string itemUid, string caption, int width, int height)
        {
            return CreateBasicButton(itemUid, caption, width, height, panelevel);
        }

        /// <summary>
        /// Uses the fixed UID "1", which SAP Business One uses for a form's OK button. The caption
        /// is empty, so no caption is set and the item keeps its own.
        /// </summary>
        public B1Button AddOk()
        {
            var okButton = CreateBasicButton("1", string.Empty, -1, -1, -1);
            okButton.Left = 5;
			// Anchors the button 5 pixels above the bottom of the client area. For example, with
			// ClientHeight 300 and a button Height of 19, Top is 300 - 5 - 19 = 276. Height is
			// read after creation, so it reflects SAP's default when no height was given.
			okButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - okButton.Height;
            // Pressing Enter on the form now targets this button, whichever UID it ended up with.
            InnerB1Form.DefButton = "1";

            return okButton;
        }


        public B1Button AddOk(string itemUid, string caption)
        {
            var okButton = CreateBasicButton(itemUid, caption, -1, -1, -1);
            okButton.Left = 5;
			okButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - okButton.Height;
            InnerB1Form.DefButton = itemUid;

            return okButton;
        }

        public B1Button AddOk(string itemUid, string caption, int width)
        {
            var okButton = CreateBasicButton(itemUid, caption, width, -1, -1);
            okButton.Left = 5;
			okButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - okButton.Height;
            InnerB1Form.DefButton = itemUid;

            return okButton;
        }

        /// <summary>
        /// Uses the fixed UID "2", which SAP Business One uses for a form's Cancel button. Unlike
        /// AddOk, it does not change the form's default button.
        /// </summary>
        public B1Button AddCancel()
        {
            var cancelButton = CreateBasicButton("2", string.Empty, -1, -1, -1);
			// Left is 5 + own width + 5. For a 65-wide button that gives 75, which leaves room for
			// an equally wide button at Left 5, where AddOk places it.
			cancelButton.Left = 5 + cancelButton.Width + 5;
			cancelButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - cancelButton.Height;

            return cancelButton;
        }

        public B1Button AddCancel(string itemUid, string caption)
        {
            var cancelButton = CreateBasicButton(itemUid, caption, -1, -1, -1);
			cancelButton.Left = 5 + cancelButton.Width + 5;
			cancelButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - cancelButton.Height;

            return cancelButton;
        }

        public B1Button AddCancel(string itemUid, string caption, int width)
        {
            var cancelButton = CreateBasicButton(itemUid, caption, width, -1, -1);
			cancelButton.Left = 5 + cancelButton.Width + 5;
			cancelButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - cancelButton.Height;
            return cancelButton;
        }

        public B1Button AddBottomRight(string itemUid, string caption)
        {
            var bottomRightButton = CreateBasicButton(itemUid, caption, -1, -1, -1);
			bottomRightButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - bottomRightButton.Height;
			// Measured from the form's full Width, not its client width, with a 20-pixel margin.
			// For example, with Width 500 and a button Width of 65, Left is 415.
			bottomRightButton.Left = InnerB1Form.InnerForm.Width - bottomRightButton.Width - 20;

            return bottomRightButton;
        }

        public B1Button AddBottomRight(string itemUid, string caption, int width)
        {
            var bottomRightButton = CreateBasicButton(itemUid, caption, width, -1, -1);
			bottomRightButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - bottomRightButton.Height;
			bottomRightButton.Left = InnerB1Form.InnerForm.Width - bottomRightButton.Width - 20;

            return bottomRightButton;
        }

        /// <summary>
        /// Uses the same right-edge formula as AddBottomRight but pins the button 5 pixels from the
        /// top.
        /// </summary>
        public B1Button AddTopRight(string itemUid, string caption, int width)
        {
            var button = CreateBasicButton(itemUid, caption, width, -1, -1);
        	button.Top = 5;
			button.Left = InnerB1Form.InnerForm.Width - button.Width - 20;

            return button;
        }


        /// <summary>
        /// Suffix for generated help-button UIDs. It only grows, and only within this collection
        /// instance.
        /// </summary>
        private int _helpItemCounter;

        public B1Button AddHelpButton(string itemUidOfLinkItem, bool reduceSizeOfLinkitem = true)
        {
            return AddHelpButtonToPane(-1, itemUidOfLinkItem, reduceSizeOfLinkitem);
        }

        /// <summary>
        /// The item to link to must already exist: it is looked up through the form's Items before
        /// anything is created.
        /// </summary>
        public B1Button AddHelpButtonToPane(int panelevel, string itemUidOfLinkItem, bool reduceSizeOfLinkitem = true)
        {
            var itemToLink = InnerB1Form.InnerForm.Items.Item(itemUidOfLinkItem);
            // Produces UIDs such as BOY_HE_0, BOY_HE_1 and so on, one per call on this collection.
            var linkItemUid = string.Format("BOY_HE_{0}", _helpItemCounter);
            // Builds a fixed 14x14 button with caption "?". It is aligned to the linked item's Top
            // and linked to that item.
            var helpButton = CreateBasicButton(linkItemUid, "?", 14, 14, panelevel);
            helpButton.Top = itemToLink.Top;
            helpButton.LinkTo(itemUidOfLinkItem);
            if (reduceSizeOfLinkitem)
            {
                // Shrinks the linked item by 15 pixels, which is the help button's 14-pixel width
                // plus a 1-pixel gap. This lets the pair take up the linked item's original width.
                itemToLink.Width -= 15;
            }
            // Left is computed after any shrinking. For example, an item with Left 100 and Width
            // 150 becomes Width 135, so the help button's Left is 100 + 135 + 1 = 236.
            helpButton.Left = itemToLink.Left + itemToLink.Width + 1;
            // The counter advances only after the button has been built and placed, so a failed
            // creation does not use up a number.
            _helpItemCounter += 1;
            return helpButton;
        }

        #endregion

        #region Indexer

        public B1Button this[string itemUid]
        {
            get
            {
                // Each access builds a new wrapper around the item found by GetItem. Wrappers are
                // not cached.
                return new B1Button(GetItem(itemUid), InnerB1Form);
            }
        }

        #endregion
    }
}
