using System.Windows.Forms;

namespace US_PULSAR_CLIENTE_1_0
{
    /// <summary>
    /// The advertising window on the right of the screen; nothing here shows it yet.
    /// </summary>
    public class frmPublicidadDerecha : Form
    {
    }
}
