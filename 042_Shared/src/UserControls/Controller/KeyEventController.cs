/*
 * Filters key presses for a Business One form: one shared instance, created lazily, takes each
 * KeyDown event, swallows the Alt key and a set of Ctrl shortcuts, forwards function keys to the
 * Business One application, and turns some Ctrl shortcuts into form or menu actions run on tasks.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using SAPbouiCOM;
using SBO.UI;

namespace Shared.UserControls.Controller
{
    public class KeyEventController
    {
        private KeyEventController()
        {
        }

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance once even if several threads ask
        /// for it at the same time.
        /// </summary>
        private static readonly Lazy<KeyEventController> Lazy = new Lazy<KeyEventController>(() =>
        {
            return new KeyEventController();
        });

        public static KeyEventController Instance { get { return Lazy.Value; } }

        public void HandKeyDownEvent(KeyEventArgs e, B1Form form)
        {
            // Keys.Menu is the Alt key; it is suppressed whatever modifiers are held, before
            // either handler runs.
            if (e.KeyCode == Keys.Menu)
            {
                e.SuppressKeyPress = true;
            }

            // Both handlers run on every event, but their modifier checks exclude each other, so
            // at most one of them acts.
            HandleSingeKeyDown(e);
            HandKeyDownWithControlKeyModifier(e, form);
        }

        private static void HandKeyDownWithControlKeyModifier(KeyEventArgs e, B1Form form)
        {
            // Only Ctrl on its own matches; Ctrl with Shift or Alt falls through untouched.
            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    // These keys are left alone, so the control handles them as usual.
                    case Keys.C:
                    case Keys.D:
                    case Keys.I:
                    case Keys.J:
                    case Keys.L:
                    case Keys.M:
                    case Keys.T:
                    case Keys.U:
                    case Keys.V:
                        break;

                    // Setting SuppressKeyPress also marks the event handled, so these keys never
                    // reach the control.
                    case Keys.B:
                    case Keys.E:
                    case Keys.G:
                    case Keys.H:
                    case Keys.K:
                    case Keys.N:
                    case Keys.O:
                    case Keys.P:
                    case Keys.R:
                    case Keys.S:
                    case Keys.W:
                    case Keys.OemSemicolon:
                    case Keys.OemMinus:
                    case Keys.Back:
                        e.SuppressKeyPress = true;
                        break;

                    case Keys.Return:
                        e.SuppressKeyPress = true;
                        // Clicks the form item with ID "1" on a task that is not waited on, so
                        // this method returns before the click has run.
                        Task.Factory.StartNew(() => form.GetItem("1").Click());
                        break;

                    case Keys.Left:
                        // These menu activations are waited on, so the handler blocks until each
                        // call returns; Ctrl+Q below starts its menu activation without waiting.
                        Task.Factory.StartNew(() => B1MenuItem.ActivateMenuItem("1289"))
                            .Wait();
                        break;

                    case Keys.Right:
                        Task.Factory.StartNew(() => B1MenuItem.ActivateMenuItem("1288"))
                            .Wait();
                        break;

                    case Keys.A:
                        Task.Factory.StartNew(() => B1MenuItem.ActivateMenuItem("1282"))
                            .Wait();
                        break;

                    case Keys.F:
                        Task.Factory.StartNew(() => B1MenuItem.ActivateMenuItem("1281"))
                            .Wait();
                        break;

                    case Keys.Q:
                        Task.Factory.StartNew(() => B1MenuItem.ActivateMenuItem("526"));
                        break;
                }
            }
        }

        private static void HandleSingeKeyDown(KeyEventArgs e)
        {
            if (e.Modifiers == Keys.None)
            {
                switch (e.KeyCode)
                {
                    case Keys.F1:
                    case Keys.F2:
                    case Keys.F3:
                    case Keys.F4:
                    case Keys.F5:
                    case Keys.F6:
                    case Keys.F7:
                    case Keys.F8:
                    case Keys.F9:
                    case Keys.F10:
                    case Keys.F11:
                    case Keys.F12:
                        // With no modifiers, KeyData prints as the bare key name, so F5 is sent as
                        // "{F5}"; the task is not waited on.
                        var key = e.KeyData.ToString();
                        Task.Factory.StartNew(
                            () => Connection.SboApplication.SendKeys("{" + key + "}"));
                        break;
                }
            }
        }
    }
}
