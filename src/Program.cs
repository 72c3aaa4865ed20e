using System;
using System.Windows.Forms;

namespace dotted
{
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
            // Blocks until the main form closes; all game updates run on the form's timer ticks.
            Application.Run(new frmMain());
        }
    }
}
