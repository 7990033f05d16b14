/*
 * Runs a delegate on the thread that owns the target. When called from another thread, it marshals
 * the call through Invoke, which waits until the delegate has finished.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DemoDataCreator
{
    public static class UiHelper
    {
        public static void InvokeIfRequired(this ISynchronizeInvoke obj, MethodInvoker action)
        {
            if (obj.InvokeRequired)
            {
                var args = new object[0];
                obj.Invoke(action, args);
            }
            else
            {
                action();
            }
        }
    }
}
