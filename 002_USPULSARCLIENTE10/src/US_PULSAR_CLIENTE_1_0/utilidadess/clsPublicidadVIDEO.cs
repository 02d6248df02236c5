/*
 * Declares a class whose only member is an event handler that does nothing.
 */
using System;
using System.Windows.Forms;

namespace US_PULSAR_CLIENTE_1_0.utilidadess
{
    class clsPublicidadVIDEO
    {
        private void wmp_ErrorEvent(object sender, EventArgs e)
        {
        }
    }
}
