/*
 * Tests two sign controls by showing each alone in a form and counting its darkened screen pixels
 * over time, with carpeta 1 picking the US.CONTROLES sign and 3 the WindowsFormsControlLibrary1
 * one. Cartel builds the sign, Mostrar puts it on screen, and Observar pumps messages while
 * sampling its pixels. The tests compare those samples before and after setting the number or the
 * blinking. The assembly attribute runs the tests one after another, so only one test's form is on
 * screen at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pruebas
{
    /// <summary>
    /// The number and the blink of both signs, seen on the screen (run under Xvfb).
    /// </summary>
    public class LetrasGigantesPruebas
    {
        /// <summary>
        /// Any value other than 1 gives the WindowsFormsControlLibrary1 sign; dynamic lets both
        /// types be driven through the same member names.
        /// </summary>
        static dynamic Cartel(int carpeta)
        {
            if (carpeta == 1)
                return new US.CONTROLES.CartelRedondo.LetrasGigantes();
            return new WindowsFormsControlLibrary1.LetrasGigantes();
        }

        static Form Mostrar(Control cartel)
        {
            // The client area matches the sign, so the capture in Observar covers just the sign.
            Form form = new Form { ClientSize = cartel.Size };
            form.Controls.Add(cartel);
            // Show starts no message loop, so the sign only paints while Observar calls DoEvents;
            // disposing the returned form in the tests' using also disposes the sign it holds.
            form.Show();
            return form;
        }

        /// <summary>
        /// Says, every 100 ms for the given time, how many of the shown sign's pixels are not the white of the
        /// background, that is, how much of the number is drawn.
        /// </summary>
        static List<int> Observar(Control cartel, int ms)
        {
            List<int> cuentas = new List<int>();
            DateTime fin = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < fin)
            {
                // Spinning DoEvents for 100 ms lets paint and timer messages run on this thread,
                // so the screen shows the sign's current state before each capture.
                DateTime siguiente = DateTime.Now.AddMilliseconds(100);
                while (DateTime.Now < siguiente)
                    Application.DoEvents();
                using (Bitmap captura = new Bitmap(cartel.Width, cartel.Height))
                {
                    using (Graphics g = Graphics.FromImage(captura))
                        g.CopyFromScreen(cartel.PointToScreen(Point.Empty), Point.Empty, cartel.Size);
                    int cuenta = 0;
                    // Only every second pixel in each direction is checked; a 200 by 200 sign
                    // gives 100 times 100, or 10000 checks.
                    for (int x = 0; x < captura.Width; x += 2)
                        for (int y = 0; y < captura.Height; y += 2)
                        {
                            Color c = captura.GetPixel(x, y);
                            // A pixel counts when its darkest channel is under 200, so white (255,
                            // 255, 255) and near-white pixels are left out.
                            if (Math.Min(c.R, Math.Min(c.G, c.B)) < 200)
                                cuenta++;
                        }
                    cuentas.Add(cuenta);
                }
            }
            return cuentas;
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void SetNumero_DrawsTheNumberAndQuestionMarkWhenEmpty(int carpeta)
        {
            dynamic cartel = Cartel(carpeta);
            using (Mostrar(cartel))
            {
                // Baseline with no number set yet.
                List<int> sinNumero = Observar(cartel, 300);
                cartel.SetNumero = "7";
                List<int> siete = Observar(cartel, 300);
                Assert.Equal("7", cartel.SetNumero);
                // The newest sample must exceed the baseline's newest by more than 100 sampled
                // pixels.
                Assert.True(siete[siete.Count - 1] > sinNumero[sinNumero.Count - 1] + 100);

                cartel.SetNumero = "";
                List<int> vacio = Observar(cartel, 300);
                // An empty number reads back as "?", which is still drawn.
                Assert.Equal("?", cartel.SetNumero);
                Assert.True(vacio[vacio.Count - 1] > 100);
            }
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void Parpadeo_HidesAndShowsTheNumberAndFalseLeavesItShown(int carpeta)
        {
            dynamic cartel = Cartel(carpeta);
            using (Mostrar(cartel))
            {
                cartel.SetNumero = "8";
                cartel.Parpadeo(true);
                List<int> parpadeo = Observar(cartel, 2000);
                // Over 2 s of blinking, some sample must show nothing dark and another a drawn
                // number.
                Assert.Contains(parpadeo, c => c == 0);
                Assert.Contains(parpadeo, c => c > 100);

                cartel.Parpadeo(false);
                // The repaint may clear the number until the next tick draws it again.
                List<int> fijo = Observar(cartel, 1500);
                Assert.All(fijo.GetRange(1, fijo.Count - 1), c => Assert.True(c > 100));
            }
        }
    }
}
