/*
 * Gives access to the two tables by name by reopening the XML store on every call. Each method
 * takes baseDataSet.Bloqueo and reads the file with Leer, and the methods that write save the
 * whole set back with Guardar. Nothing is cached between calls, so the next read sees what a write
 * saved.
 */
using System.Data;

namespace US_PULSAR_CLIENTE_1_0.Data.baseDataSetTableAdapters
{
    /// <summary>
    /// The parameters in the store's file, by name.
    /// </summary>
    public class ParametricaTableAdapter
    {
        public baseDataSet.ParametricaDataTable GetData(string Parametro)
        {
            baseDataSet.ParametricaDataTable tabla = new baseDataSet.ParametricaDataTable();
            lock (baseDataSet.Bloqueo)
            {
                // The found row is copied into a new table. An unknown name gives an empty table
                // with Rows.Count 0, and indexing [0] on that table throws.
                DataRow fila = baseDataSet.Leer().Parametrica.Rows.Find(Parametro);
                if (fila != null)
                    tabla.ImportRow(fila);
            }
            return tabla;
        }

        /// <summary>
        /// Sets the parameter's value; returns the rows changed, 0 when there is no such parameter.
        /// </summary>
        public int UpdateQuery(string Valor, string Parametro)
        {
            lock (baseDataSet.Bloqueo)
            {
                baseDataSet ds = baseDataSet.Leer();
                DataRow fila = ds.Parametrica.Rows.Find(Parametro);
                if (fila == null)
                    return 0;
                fila["Valor"] = Valor;
                ds.Guardar();
                return 1;
            }
        }

        public int InsertQuery(string Parametro, string Valor)
        {
            lock (baseDataSet.Bloqueo)
            {
                baseDataSet ds = baseDataSet.Leer();
                // Rows.Add throws when the name is already present, because Parametro is the key,
                // and then nothing is saved.
                ds.Parametrica.Rows.Add(Parametro, Valor);
                ds.Guardar();
                return 1;
            }
        }
    }

    /// <summary>
    /// The recorded print jobs in the store's file.
    /// </summary>
    public class ImpresionesTableAdapter
    {
        public baseDataSet.ImpresionesDataTable GetData()
        {
            lock (baseDataSet.Bloqueo)
            {
                // The table comes from a set just read from the file, so changes saved to the file
                // later do not show in it.
                return baseDataSet.Leer().Impresiones;
            }
        }

        public int DeleteQuery(string FechaID)
        {
            lock (baseDataSet.Bloqueo)
            {
                baseDataSet ds = baseDataSet.Leer();
                DataRow fila = ds.Impresiones.Rows.Find(FechaID);
                if (fila == null)
                    return 0;
                ds.Impresiones.Rows.Remove(fila);
                ds.Guardar();
                return 1;
            }
        }
    }
}
