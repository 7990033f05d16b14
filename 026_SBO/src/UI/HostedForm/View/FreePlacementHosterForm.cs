/*
 * Places a hosted control inside the parent form's client area and keeps it sized when that area
 * changes. The constructor picks the mode. Margin mode sizes the control as the client size minus
 * the margin on each side. Legacy mode starts at a fixed width and height and, on resize,
 * subtracts a point's X and Y from the client size. Margin mode reads ParentB1Form, so
 * InitializeForm and Resized must come after LoadForm. One exact key value is also intercepted,
 * and it clicks the parent form's default button from a thread-pool thread.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SBO.UI.HostedForm.View
{
    public class FreePlacementHosterForm : AbstractHosterForm
    {
        private readonly int _top;
        private readonly int _left;
        private readonly int _bottom;
        private readonly int _right;
        private readonly int _width;
        private readonly int _height;
        /// <summary>
        /// Used only in legacy mode. X is subtracted from the client width and Y from the client
        /// height. In the other constructors it stays (0,0).
        /// </summary>
        private readonly Point _widthFromSideAndHeightFromBottom;
        private readonly bool _useBottomAndRight;

        /// <summary>
        /// Leaves _useBottomAndRight false, which means legacy mode with zero size and a zero
        /// offset, so a later resize fills the whole client area.
        /// </summary>
        public FreePlacementHosterForm()
        {
            _top = 0;
            _left = 0;
            _width = 0;
            _height = 0;
        }

        [Obsolete("Constructor deprecated due to confusing parameters. Use other constructors instead.")]
        public FreePlacementHosterForm(int top, int left, int width, int height, Point widthFromSideAndHeightFromBottom)
        {
            _top = top;
            _left = left;
            _width = width;
            _height = height;
            _widthFromSideAndHeightFromBottom = widthFromSideAndHeightFromBottom;
            _useBottomAndRight = false;
        }

        public FreePlacementHosterForm(int topMargin, int leftMargin,
                                       int bottomMargin, int rightMargin)
        {
            _top = topMargin;
            _left = leftMargin;
            _bottom = bottomMargin;
            _right = rightMargin;
            _useBottomAndRight = true;
        }

        /// <summary>
        /// The size is set before FormLoaded and set again after it, so any Width or Height that
        /// FormLoaded changes is put back to the computed value.
        /// </summary>
        public override void InitializeForm()
        {
            CallInitializeComponents();
            Location = new Point(_left, _top);
            if (_useBottomAndRight)
            {
                Width = GetUsercontrolWidth();
                Height = GetUsercontrolHeight();
                FormLoaded();
                Width = GetUsercontrolWidth();
                Height = GetUsercontrolHeight();
            }
            else
            {
                Width = _width;
                Height = _height;
                FormLoaded();
                Width = _width;
                Height = _height;
            }
        }

        /// <summary>
        /// Example: a client height of 600, top margin 10 and bottom margin 20 give 570.
        /// </summary>
        private int GetUsercontrolHeight()
        {
            return ParentB1Form.ClientHeight - _top - _bottom;
        }

        /// <summary>
        /// Example: a client width of 800, left margin 10 and right margin 30 give 760.
        /// </summary>
        private int GetUsercontrolWidth()
        {
            return ParentB1Form.ClientWidth - _left - _right;
        }

        public override void Resized()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(DoResized));
            }
            else
            {
                DoResized();
            }
        }

        private void DoResized()
        {
            if (_useBottomAndRight)
            {
                Size = new Size(GetUsercontrolWidth(), GetUsercontrolHeight());
            }
            else
            {
                // Example: a client area of 800 by 600 and an offset of (20,40) give 780 by 560.
                // The initial _width and _height are not used here.
                Size = new Size(ParentB1Form.ClientWidth - _widthFromSideAndHeightFromBottom.X,
                                ParentB1Form.ClientHeight - _widthFromSideAndHeightFromBottom.Y);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only this exact combined key value is handled. Returning true stops the base class
            // from processing it.
            if (keyData == (Keys.LButton | Keys.MButton | Keys.Back | Keys.Control))
            {
                // The click is queued to the thread pool, so the key handler returns at once and
                // ClickDefaultButton runs off the UI thread.
                ThreadPool.QueueUserWorkItem(ClickDefaultButton);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A null or empty DefButton means nothing is clicked. Any exception from the lookup or the
        /// click is ignored.
        /// </summary>
        private void ClickDefaultButton(object state)
        {
            try
            {
                string defaultButton = ParentB1Form.DefButton;
                if (!string.IsNullOrEmpty(defaultButton))
                {
                    ParentB1Form.Buttons[defaultButton].Click();
                } 
            }
            catch
            {
                
            }
        }
    }
}
