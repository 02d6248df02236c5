/*
 * Checks the stored print records every minute and passes them to the subscribers. borrarFila
 * deletes one record by its FechaID once the server has answered for it.
 */
using System.Threading;
using US_PULSAR_CLIENTE_1_0.Data;
using US_PULSAR_CLIENTE_1_0.Data.baseDataSetTableAdapters;

namespace US_PULSAR_CLIENTE_1_0.utilidadess
{
    /// <summary>
    /// The recorded print jobs: once a minute, from the first subscription on, OnMinutoCumplidoEvento hands
    /// on the stored Impresiones rows, when there are any.
    /// </summary>
    static class clsPrinters
    {
        public delegate void OnMinutoCumplidoHandler(baseDataSet.ImpresionesDataTable Tabla);
        private static OnMinutoCumplidoHandler OnMinutoCumplido_;
        private static Timer minuto_;

        public static event OnMinutoCumplidoHandler OnMinutoCumplidoEvento
        {
            add
            {
                OnMinutoCumplido_ += value;
                // The timer is created on the first add only. It first fires after 60000 ms and
                // then every 60000 ms, and its callback runs on a thread-pool thread.
                if (minuto_ == null)
                    minuto_ = new Timer(delegate { MinutoCumplido(); }, null, 60000, 60000);
            }
            remove { OnMinutoCumplido_ -= value; }
        }

        internal static void MinutoCumplido()
        {
            ImpresionesTableAdapter IMPRESIONES = new ImpresionesTableAdapter();
            baseDataSet.ImpresionesDataTable Tabla = IMPRESIONES.GetData();
            // When the table is empty or nobody is subscribed, nothing is called. The tests call
            // this method directly instead of waiting for the timer.
            if (Tabla.Rows.Count > 0 && OnMinutoCumplido_ != null)
            {
                OnMinutoCumplido_.Invoke(Tabla);
            }
        }

        public static void borrarFila(string FechaID)
        {
            ImpresionesTableAdapter IMPRESIONES = new ImpresionesTableAdapter();
            IMPRESIONES.DeleteQuery(FechaID);
        }
    }
}
