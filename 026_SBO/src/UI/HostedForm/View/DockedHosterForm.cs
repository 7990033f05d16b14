/*
 * Sets up a hoster form that fills its parent. Dock is set after CallInitializeComponents and
 * before FormLoaded is called.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace SBO.UI.HostedForm.View
{
    public class DockedHosterForm : AbstractHosterForm
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void InitializeForm()
        {
            CallInitializeComponents();
            Dock = DockStyle.Fill;
            FormLoaded();
        }
    }
}
