/*
 * Wraps a status-bar progress bar of the UI application reached through Connection and forwards
 * its value, maximum and text to it. The constructor clears the status bar through Notification
 * and then creates the bar on Connection.SboApplication, so Connect must have succeeded before one
 * is built. Each later call works on that same inner bar.
 */
namespace SBO.UI
{
    using SAPbouiCOM;

    public class B1Progressbar
    {
        public B1Progressbar(string text, int maximum, bool stoppable)
        {
            Notification.StatusbarClear();
           
            this.InnerProgressBar = SBO.UI.Connection.SboApplication.StatusBar.CreateProgressBar(text, maximum, stoppable);
        }

        public ProgressBar InnerProgressBar { get; private set; }

        ~B1Progressbar()
        {
            InnerProgressBar = null;
            System.GC.Collect();
        }

        public int Value
        {
            get
            {
                return this.InnerProgressBar.Value;
            }
            set
            {
                this.InnerProgressBar.Value = value;
            }
        }

        public int Maximum
        {
            get
            {
                return this.InnerProgressBar.Maximum;
            }
            set
            {
                this.InnerProgressBar.Maximum = value;
            }
        }

        public string Text
        {
            get
            {
                return this.InnerProgressBar.Text;
            }
            set
            {
                this.InnerProgressBar.Text = value;
            }
        }

        /// <summary>
        /// Increment value by 1 and returns the 
        /// value before increment
        /// </summary>
        /// <returns>The previous value</returns>
        public int Increment()
        {
            // The value is read once and that value plus one is written back, so from 4 this
            // returns 4 and leaves 5.
            ProgressBar pb = this.InnerProgressBar;
            int oldValue = pb.Value;
            pb.Value = oldValue + 1;
            return oldValue;
        }

        public int Increment(int increment)
        {
            ProgressBar pb = this.InnerProgressBar;
            // Unlike Increment(), this returns the new value: from 4 with an increment of 3 it
            // returns 7.
            return pb.Value = pb.Value + increment;
        }

        public void Stop()
        {
            this.InnerProgressBar.Stop();
        }
    }

}
