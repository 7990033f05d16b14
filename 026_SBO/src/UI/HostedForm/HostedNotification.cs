/*
 * Shows WinForms message and yes/no boxes owned by the SAP host's parent window. It does this by
 * wrapping the raw handle from AbstractHosterForm.ParentFormIntPtr in a small IWin32Window adapter
 * that is passed to MessageBox.Show as the owner.
 */
using System;
using System.Windows.Forms;
using SBO.UI.HostedForm.View;
using SAPbouiCOM;
using System.Runtime.CompilerServices;

namespace SBO.UI.HostedForm
{
    public class HostedNotification
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MessageBox(AbstractHosterForm owner, string message)
        {
            // The caption is left empty. A new adapter is built on each call from the current
            // ParentFormIntPtr.
            System.Windows.Forms.MessageBox.Show(new DummyWindowFormWinforms(owner.ParentFormIntPtr), message, string.Empty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Prompt(AbstractHosterForm owner, string question)
        {
            // The box offers only Yes and No, and any result other than Yes returns false.
            if (System.Windows.Forms.MessageBox.Show(new DummyWindowFormWinforms(owner.ParentFormIntPtr), question, string.Empty, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                return true;

            return false;
        }

        /// <summary>
        /// Holds a window handle for MessageBox.Show to use as the owner. It creates no window of
        /// its own.
        /// </summary>
        private class DummyWindowFormWinforms : IWin32Window
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public DummyWindowFormWinforms(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                private set;
            }
        }
    }
}
