/*
 * Runs the client's WinForms message loop with the main window, which connects to the server when
 * it loads.
 */
using System;
using System.Windows.Forms;

namespace US_PULSAR_CLIENTE_1_0
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmPrincipal());
        }
    }
}
