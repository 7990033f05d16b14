/*
 * Extension method that runs the delegate on the thread that owns the object: it goes through
 * Invoke with no arguments when a cross-thread call is needed, and otherwise calls the delegate
 * directly.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Shared.View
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
                action.Invoke();
            }
        }

    }
}
