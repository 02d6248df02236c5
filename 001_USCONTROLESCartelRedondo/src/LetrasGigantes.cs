/*
 * Draws a number string as large Arial text filled with a red-to-white gradient, and turns that
 * gradient by one degree on each timer tick. The timer is enabled by InitializeComponent, so it
 * runs from construction. Each tick advances the angle, flips visibility while blinking, and
 * redraws. SetNumero and Parpadeo only change state and invalidate, and the Paint handler then
 * redraws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace US.CONTROLES.CartelRedondo
{
    public partial class LetrasGigantes : UserControl
    {
        /// <summary>
        /// Gradient angle in degrees, starting at 90.
        /// </summary>
        private int angulo_=90;
        bool flag = true;
        public LetrasGigantes()
        {
            InitializeComponent();
        }
        private int angulo
        {
            get
            {
                return angulo_;
            }
            set
            {
                // Wraps around, so 359 + 1 stores 0 and the tick-driven angle stays within 0 to
                // 359.
                if (value < 360)
                    angulo_ = value;
                else
                    angulo_ = 0;
            }
        }
        private void DibujaNumeroMaquina(string drawString)
        {
            Graphics formGraphics;
            // Each call creates and disposes its own Graphics, so both Paint and the timer can
            // call it.
            formGraphics = this.CreateGraphics();
            Font drawFont = new Font("Arial", 90);
            
            System.Drawing.Drawing2D.LinearGradientBrush drawBrush = 
                new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(50, 150, this.Width, this.Height), 
                    Color.Red, Color.White, angulo);
            
            // Horizontal offset from the parsed value: "7" gives 30 and "12" gives -12. Text that
            // Int16 cannot parse, such as "?" or "40000", throws and gives 25.
            float x = 0;
            try
            {
                if (Convert.ToInt16(drawString) < 10)
                {
                    x = 30;
                }
                else
                {
                    x = -12;
                }
            }
            catch
            {
                x = 25F;
            }
            float y = 5;
            StringFormat drawFormat = new StringFormat();
            formGraphics.DrawString(drawString, drawFont, drawBrush, x, y, drawFormat);
            drawFormat.Dispose();
            drawFont.Dispose();
            drawBrush.Dispose();
            formGraphics.Dispose();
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
        /// <summary>
        /// Starts empty, so nothing visible is drawn until SetNumero is set. Null or empty input
        /// becomes "?".
        /// </summary>
        private string numero_="";
        public string SetNumero
        {
            get { return numero_; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    numero_ = value;
                else
                    numero_ = "?";
                
                Invalidate();
            }
        }
        #region eventos
        #region load
        private void LetrasGigantes_Load(object sender, EventArgs e)
        {
            
        }
        #endregion
        #region click
        private void LetrasGigantes_Click(object sender, EventArgs e)
        {
            
        }
        #endregion
        #region click
        private void lbl1_Click(object sender, EventArgs e)
        {

        }
        #endregion
        #region paint
        private void LetrasGigantes_Paint(object sender, PaintEventArgs e)
        {
            // Draws nothing while the blink is in its hidden phase.
            if (flag)
                DibujaNumeroMaquina(numero_);
        }
        #endregion
        #region timer

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Because 360 wraps to 0 and 0 % 5 is 0, the blink keeps its five-tick rhythm across
            // the wrap.
            angulo+=1;
            // While blinking, the number is hidden or shown again every 5 ticks (half a second).
            if (parpadeo_ && angulo % 5 == 0)
            {
                flag = !flag;
                Invalidate();
            }
            // Redraws on every tick so the turning gradient shows even when nothing was
            // invalidated.
            if (flag)
                DibujaNumeroMaquina(numero_);
        }
        #endregion
        #endregion



        

        
    }
}
