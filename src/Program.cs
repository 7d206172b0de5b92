/*
 * Starts the WinForms application with the splash window as its main form, so the process exits
 * when that window closes.
 */
using System;
using System.Windows.Forms;

namespace HRManagerApp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SplashForm());
        }
    }
}
