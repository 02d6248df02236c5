using System;
using System.Diagnostics;

namespace US_PULSAR_CLIENTE_1_0.utilidadess
{
    /// <summary>
    /// What the server makes the PC do: close the open applications, restart or power off.
    /// </summary>
    class clsActividades
    {
        public void cierraTodasLasAplicacionesAbiertas()
        {
            int propio = Process.GetCurrentProcess().Id;
            foreach (Process proceso in Process.GetProcesses())
            {
                try
                {
                    if (proceso.Id != propio && proceso.MainWindowHandle != IntPtr.Zero)
                        proceso.CloseMainWindow();
                }
                catch (Exception)
                {
                    // The process ended, or it is not ours to see.
                }
            }
        }

        /// <summary>
        /// Runs the system's shutdown command with the given arguments.
        /// </summary>
        public void PowerMaquina(string parametros)
        {
            Process.Start(new ProcessStartInfo("shutdown", parametros) { UseShellExecute = false });
        }
    }
}
