/*
 * Keeps the client's parameters and its pending print records in a DataSet of two tables, saved as
 * one XML file in the application's base directory. Leer builds a new empty set and fills it from
 * the file when the file exists. Guardar overwrites the file with the whole set. The table
 * adapters call both while holding the shared Bloqueo lock, so each read-change-write is one step
 * against the file, not work on a long-lived copy in memory.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;

namespace US_PULSAR_CLIENTE_1_0.Data
{
    /// <summary>
    /// The client's local store: the parameters (Parametrica) and the print jobs still to report (Impresiones).
    /// It is kept in one XML file beside the exe.
    /// </summary>
    public class baseDataSet : DataSet
    {
        /// <summary>
        /// This path is fixed beside the executable. The tests delete this file so they start from
        /// an empty store.
        /// </summary>
        internal static readonly string Archivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "baseDataSet.xml");
        /// <summary>
        /// Each table adapter method holds this lock around Leer and Guardar, so two threads cannot
        /// interleave a read and a write of the file.
        /// </summary>
        internal static readonly object Bloqueo = new object();

        public baseDataSet()
        {
            DataSetName = "baseDataSet";
            // Both properties below and the XML file find these tables by name, so the names must
            // stay "Parametrica" and "Impresiones".
            Tables.Add(new ParametricaDataTable());
            Tables.Add(new ImpresionesDataTable());
        }

        public ParametricaDataTable Parametrica
        {
            get { return (ParametricaDataTable)Tables["Parametrica"]; }
        }

        public ImpresionesDataTable Impresiones
        {
            get { return (ImpresionesDataTable)Tables["Impresiones"]; }
        }

        /// <summary>
        /// The store as its file holds it; empty when there is no file yet.
        /// </summary>
        internal static baseDataSet Leer()
        {
            // When there is no file the tables stay empty, so readers find no parameters and no
            // records.
            baseDataSet ds = new baseDataSet();
            if (File.Exists(Archivo))
                ds.ReadXml(Archivo);
            return ds;
        }

        internal void Guardar()
        {
            // WriteXml(string) writes only the data, not the schema. When Leer reads the file
            // back, the columns built in the constructors supply the types again.
            WriteXml(Archivo);
        }

        public class ParametricaDataTable : DataTable
        {
            public ParametricaDataTable()
                : base("Parametrica")
            {
                // Parametro is the key, so Rows.Find looks up a parameter by its name. Adding a
                // second row with the same name throws a ConstraintException.
                PrimaryKey = new DataColumn[] { Columns.Add("Parametro", typeof(string)) };
                Columns.Add("Valor", typeof(string));
            }

            public DataRow this[int index]
            {
                get { return Rows[index]; }
            }
        }

        public class ImpresionesDataTable : DataTable
        {
            public ImpresionesDataTable()
                : base("Impresiones")
            {
                // FechaID is the key that DeleteQuery uses to find a record, for example "F1" in
                // the tests.
                PrimaryKey = new DataColumn[] { Columns.Add("FechaID", typeof(string)) };
                Columns.Add("fecha", typeof(DateTime));
                Columns.Add("Estado", typeof(string));
                Columns.Add("ID", typeof(int));
                Columns.Add("Impresora", typeof(string));
                Columns.Add("NombreTrabajo", typeof(string));
                Columns.Add("NumPaginasEnviadas", typeof(int));
                Columns.Add("NumPaginasImpresas", typeof(int));
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            /// <summary>
            /// This override and NewRowFromBuilder make the table create ImpresionesRow objects, so
            /// its rows can be cast to ImpresionesRow to use the typed getters.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(ImpresionesRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ImpresionesRow(builder);
            }
        }

        public class ImpresionesRow : DataRow
        {
            internal ImpresionesRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// Each getter casts the stored value directly, so a cell that holds DBNull throws an
            /// InvalidCastException.
            /// </summary>
            public string FechaID { get { return (string)this["FechaID"]; } }
            public DateTime fecha { get { return (DateTime)this["fecha"]; } }
            public string Estado { get { return (string)this["Estado"]; } }
            public int ID { get { return (int)this["ID"]; } }
            public string Impresora { get { return (string)this["Impresora"]; } }
            public string NombreTrabajo { get { return (string)this["NombreTrabajo"]; } }
            public int NumPaginasEnviadas { get { return (int)this["NumPaginasEnviadas"]; } }
            public int NumPaginasImpresas { get { return (int)this["NumPaginasImpresas"]; } }
        }
    }
}
