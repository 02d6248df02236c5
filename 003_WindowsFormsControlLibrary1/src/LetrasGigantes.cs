/*
 * Displays a number in large Arial text filled with a white-to-violet gradient, animated by the
 * designer's timer. Each tick advances the gradient angle and redraws straight onto the control,
 * while the Paint handler redraws after invalidation. Both draw only while flag is true, which the
 * tick toggles when blinking is on. SetNumero and Parpadeo change this shared state and request a
 * repaint.
 */
using System;
using System.Drawing;
using System.Timers;

namespace WindowsFormsControlLibrary1
{
    public partial class LetrasGigantes : System.Windows.Forms.UserControl
    {
        public LetrasGigantes()
        {
            InitializeComponent();
        }


        int angulo_ = 90;
        /// <summary>
        /// A set of 360 or more stores 0, so the tick's increment cycles through 0 to 359; e.g. 359
        /// + 1 stores 0.
        /// </summary>
        int angulo { 
            get {
                return angulo_;
            }
            set {
                if (value<360)
                    angulo_ = value;
                else
                    angulo_ = 0;
            }
        }
        string numero_="";

        /// <summary>
        /// Paints the main number of the machine onto the control
        /// </summary>
        /// <param name="drawString">Text to draw</param>
        private void DibujaNumeroMaquina(string drawString)
        {
            System.Drawing.Graphics drawingSurface = this.CreateGraphics();
            System.Drawing.Font drawingFont = new Font("Arial", 140);
            // The gradient spans the top-left quarter of the control and its direction follows
            // angulo, so each tick shifts the colours.
            System.Drawing.Drawing2D.LinearGradientBrush drawingColor = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, this.Width / 2, this.Height / 2), Color.White, Color.BlueViolet, angulo);

            float X;
            //AQUI IRIAN LOS AJUSTES DEL TIPO DE NUMERO
            try
            {
                // Single digits start further right, e.g. "7" draws at X 30 and "12" at X -15.
                // Text that Convert.ToInt16 rejects, such as "?" or a value above 32767, throws
                // and falls to X 25.
                if (Convert.ToInt16(drawString) < 10)
                {
                    X = 30;
                }
                else { X = -15;}
            }
            catch { X = 25; }
            
            float Y = 30;

            System.Drawing.StringFormat drawSF = new System.Drawing.StringFormat();

            drawingSurface.DrawString(drawString, drawingFont, drawingColor, X, Y, drawSF);

            drawSF.Dispose();
            drawingFont.Dispose();
            drawingColor.Dispose();
            drawingSurface.Dispose();
        }

        
        private bool parpadeo_ = false;
        /// <summary>
        /// Starts or stops the blink. While it blinks, flag tells whether the number is shown;
        /// stopping leaves it shown.
        /// </summary>
        public void Parpadeo(bool sino)
        {
            parpadeo_ = sino;
            flag = true;
            Invalidate();
        }

        public string SetNumero {
            get { return numero_; }
            set {
                // Null or empty input is stored as "?", which then takes the non-numeric offset.
                if (!string.IsNullOrEmpty(value))
                    numero_ = value;
                else
                    numero_ = "?";
                Invalidate();
            }
        }

        private void LetrasGigantes_Load(object sender, EventArgs e)
        {
            
        }

        private void LetrasGigantes_Click(object sender, EventArgs e)
        {
        }

        private void lbl1_Click(object sender, EventArgs e)
        {
        }

        private void LetrasGigantes_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (flag)
                DibujaNumeroMaquina(numero_);
        }


        private void timer1_Tick(object sender, EventArgs e)
        {
            // When angulo wraps to 0, that value is also a multiple of 5, so a blink toggle still
            // happens there.
            angulo += 1;
            // While blinking, the number is hidden or shown again every 5 ticks (half a second).
            if (parpadeo_ && angulo % 5 == 0)
            {
                flag = !flag;
                Invalidate();
            }
            if (flag)
                DibujaNumeroMaquina(numero_);
        }
    }
}
