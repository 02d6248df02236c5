/*
 * Shows the round-letter sign and the large-letter sign side by side in one window. Both display
 * the first argument, and they blink when a second argument is given.
 */
using System;
using System.Windows.Forms;

namespace Carteles
{
    /// <summary>
    /// Example: both signs side by side. Carteles.exe NUMBER [blink]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var redondo = new US.CONTROLES.CartelRedondo.LetrasGigantes();
            var grande = new WindowsFormsControlLibrary1.LetrasGigantes();
            // grande sits 10 pixels to the right of redondo, so a client width of grande.Right
            // fits both signs.
            grande.Left = redondo.Width + 10;
            var form = new Form { Text = "LetrasGigantes", ClientSize = new System.Drawing.Size(grande.Right, grande.Height) };
            form.Controls.Add(redondo);
            form.Controls.Add(grande);
            // With no arguments, both signs show an empty string.
            redondo.SetNumero = grande.SetNumero = args.Length > 0 ? args[0] : "";
            redondo.Parpadeo(args.Length > 1);
            grande.Parpadeo(args.Length > 1);
            Application.Run(form);
        }
    }
}
