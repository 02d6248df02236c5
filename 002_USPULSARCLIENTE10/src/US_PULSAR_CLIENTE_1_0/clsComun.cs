/*
 * Holds process-wide settings for the client, most of them kept as key/value rows in the
 * Parametrica table through ParametricaTableAdapter. idUpdate and claveSuperAdministrador are
 * loaded on first use, with a marker value meaning "not loaded", while NombreFalsoMaquina queries
 * the table on every read. Setters update the row and insert it when the update changed no row.
 * MinutosAHoras formats a count of minutes as zero-padded hours and minutes.
 */
using System;
using US_PULSAR_CLIENTE_1_0.Data;
using US_PULSAR_CLIENTE_1_0.Data.baseDataSetTableAdapters;
using System.Windows.Forms;
using System.Net;
using US_PULSAR_CLIENTE_1_0.utilidadess;

namespace US_PULSAR_CLIENTE_1_0
{
    static class clsComun
    {
        /// <summary>
        /// -100 means not yet loaded; if the read fails, the value stays -100 and the next get
        /// tries the database again.
        /// </summary>
        private static Int64 idUpdate_ = -100;
        private static string idPais_;
        private static bool ActualizaNodoPasisProcedenciaHECHO_ = false;

        

        public static int idAplicacion
        {
            get
            {
                return 1;
            }
        }
        public static Int64 idUpdate
        {
            get
            {
                if (idUpdate_ == -100)
                {
                    try
                    {
                        ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
                        // Takes the Valor column of the first row returned for the key; with no
                        // row, the index throws and the catch leaves the marker in place.
                        idUpdate_ = Convert.ToInt64(System.Convert.ToString(PARAMETRICA.GetData("idUpdate")[0]["Valor"]));
                    }
                    catch (Exception)
                    {
                    }
                }
                return idUpdate_;
            }
            set
            {
                idUpdate_ = value;
                ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
                // Unlike the other setters, database errors here are not caught and reach the
                // caller after the cached value has already changed.
                if (PARAMETRICA.UpdateQuery(value.ToString(), "idUpdate") == 0)
                {
                    PARAMETRICA.InsertQuery("idUpdate", value.ToString());
                }
            }
        }
       
        public static string idPais
        {
            get
            {
                return idPais_;
            }
            set
            {
                idPais_ = value;
            }
        }
        public static string IDSISTEMA
        {
            get{ return "1";}
        }



        public static bool ActualizaNodoPasisProcedenciaHECHO
        {
            get { return ActualizaNodoPasisProcedenciaHECHO_;}
            set{ActualizaNodoPasisProcedenciaHECHO_=value;}
        }


        public static System.Data.SqlServerCe.SqlCeConnection CadenaConexion()
        {
            return null;
        }
        private static IPAddress IpPublico_ = IPAddress.None;
        private static string NombreFalsoMaquina_ = "?";
        /// <summary>
        /// "~" means not yet loaded, so a stored key that is exactly "~" is looked up again on
        /// every read.
        /// </summary>
        private static string claveSuperAdministrador_ = "~";
        public static string claveSuperAdministrador 
        {
            get 
            {
                if (claveSuperAdministrador_ == "~")
                {
                    try
                    {
                        ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
                        claveSuperAdministrador_ = System.Convert.ToString(PARAMETRICA.GetData("claveSuperAdministrador")[0]["Valor"]);
                    }
                    catch (Exception)
                    {
                    }
                }
                return claveSuperAdministrador_;                
            }
            set 
            {
                try
                {
                    ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
                    if (PARAMETRICA.UpdateQuery(value, "claveSuperAdministrador") == 0)
                    {
                        PARAMETRICA.InsertQuery("claveSuperAdministrador", value);
                    }
                    // The cache changes only after the database write succeeds; a failed write
                    // keeps the previous value.
                    claveSuperAdministrador_ = value;
                }
                catch (Exception)
                {
                }
            }
        }

        public static string NombreFalsoMaquina
        {
            get
            {
                ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
                // Nothing is cached on read: every access queries the table, and a missing row
                // throws to the caller.
                NombreFalsoMaquina_ = System.Convert.ToString(PARAMETRICA.GetData("NombreFalsoMaquina")[0]["Valor"]);                               
                return NombreFalsoMaquina_;
            }
            set
            {
                try
                {
                    // An empty value is never written to the table, and the field ends up empty
                    // because of the assignment after the try. A non-empty value is kept in memory
                    // even if the write fails.
                    if (value == String.Empty)
                    {
                        ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
                        NombreFalsoMaquina_= System.Convert.ToString(PARAMETRICA.GetData("NombreFalsoMaquina"));
                    }
                    else
                    {
                        ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
                        if (PARAMETRICA.UpdateQuery(value, "NombreFalsoMaquina") == 0)
                        {
                            PARAMETRICA.InsertQuery("NombreFalsoMaquina", value);
                        }
                    }
                }
                catch (Exception)
                {
                }
                NombreFalsoMaquina_ = value;
            }
        }

        /// <summary>
        /// Whole hours come from integer division and minutes from the remainder, each padded to
        /// two digits only when it has one digit. For example, 125 with ":" and "h" gives "02:05
        /// h", and 6000 gives "100:00 h".
        /// </summary>
        public static string MinutosAHoras(long minutos, string Separador, string SumarCadenaAlFinal)
        {
            string Nhora, Nminuto;
            decimal hora= Math.Truncate(System.Convert.ToDecimal(minutos / 60));
            Nhora=hora.ToString();
            long minuto = minutos % 60;
            Nminuto = minuto.ToString();

            if (Nhora.Length == 1)
            {
                Nhora = "0" + Nhora;
            }
            if (Nminuto.Length == 1)
            {
                Nminuto = "0" + Nminuto;
            }
            return Nhora + Separador + Nminuto + " " + SumarCadenaAlFinal;
        }
    }
}
