/*
 * Entry point: sets up visual styles and runs MainWindow on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace DLNA_Server
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainWindow());
        }
    }
}
