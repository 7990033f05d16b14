using System;
using System.Windows.Forms;

namespace DemoDataCreator
{
    /// <summary>
    /// Entry point; the whole tool runs on the single UI thread that hosts the main form.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
