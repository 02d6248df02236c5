/*
 * Static glue between the CMDClient connection and the rest of the client program:
 * inicializaCliente builds the client, wires its events to the handlers here, records whether the
 * network is up and makes the first login. Connection outcomes become window states through
 * CambioEstado and log text through LanzaMensaje. ConnectingFailed, ServerDisconnected and
 * NetworkAlived each call LoginToServer again, which forms a retry loop that a call to Disconnect
 * does not restart. After connecting, the client announces itself, and client_CommandReceived maps
 * server commands to local actions, to settings stored in the Parametrica table, or to
 * LlegoComando subscribers.
 */
using System;
using Milatix.CommandClient;
using System.Net;
using US_PULSAR_CLIENTE_1_0.utilidadess;
using US_PULSAR_CLIENTE_1_0.Data.baseDataSetTableAdapters;
using US_PULSAR_CLIENTE_1_0.Data;
using System.ComponentModel;
using System.Windows.Forms;

namespace US_PULSAR_CLIENTE_1_0.ComandCliente
{
    public static class clsControl
    {

        /// <summary>
        /// Keeps client_CommandReceived from being attached again on each reconnect, which would
        /// run every command once per past connection.
        /// </summary>
        private static bool enlazadoCommandReceived = false;
        /// <summary>
        /// Read only by inicializaCliente; a change made afterwards does not affect a client that
        /// already exists.
        /// </summary>
        public static int serverPort = 8000;
        public static bool limitada_ = false;
        public static Int64 minutospermitidos_ = 0;
        public static string MacAdress_="";

        public static void LoginToServer()
        {
            try
            {
                // Skipped while an attempt is running or the network is reported down;
                // NetworkAlived calls this again later. Any exception from reading the address or
                // starting the thread is ignored, and no retry follows from here.
                if (!client.conectando && !client.RedMuerta)
                {
                    RaiseLanzaMensaje("LoginToServer ");
                    // The MAC address becomes the name announced after connecting; the first read
                    // may show a message box and end the message loop when no address is found.
                    client.NetworkName = MacAdress;
                    client.ConnectToServer();
                }
            }
            catch
            {
 
            }
            
        }
        public static bool conectado_ = false;
        public static bool redMuerta_ = false;

        public delegate void CambioEstadoHandler(US_PULSAR_CLIENTE_1_0.frmPrincipal.EstadoVentanaEnum Estado);
        public delegate void LanzaMensajeHandler(string Mensaje);
        public delegate void LlegoComandoHandler(CommandEventArgs comando);
        private static CambioEstadoHandler CambioEstado_;
        private static LanzaMensajeHandler LanzaMensaje_;
        private static LlegoComandoHandler LlegoComando_;

        /// <summary>
        /// The explicit accessors keep the delegates in private fields, so the Raise methods below
        /// can test them for null and invoke them directly.
        /// </summary>
        public static event CambioEstadoHandler CambioEstado { add { CambioEstado_ += value; } remove { CambioEstado_ -= value; } }
        public static event LanzaMensajeHandler LanzaMensaje { add { LanzaMensaje_ += value; } remove { LanzaMensaje_ -= value; } }

        public static event LlegoComandoHandler LlegoComando { add { LlegoComando_ += value; } remove { LlegoComando_ -= value; } }
        

        private static void EstableceEstadoInicialDeRed()
        {
            // With no adapters at all, the user is told and the current thread's message loop is
            // asked to end; RedMuerta is still set below.
            System.Net.NetworkInformation.NetworkInterface[] adaptadores = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            if (adaptadores.Length <= 0 )
            {
                MessageBox.Show("El equipo aparentemente no cuenta con Tarjeta de red","Error fatal, Pulsar",MessageBoxButtons.OK,MessageBoxIcon.Error);
                System.Windows.Forms.Application.ExitThread(); 
            }
            // Gives RedMuerta its starting value, because otherwise it changes only on a
            // NetworkAvailabilityChanged event. This keeps LoginToServer from trying while
            // offline.
            client.RedMuerta = !System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
            
        }

        public static IPAddress serverIP = null;
        public static CMDClient client = null;

        public static void inicializaCliente()
        {
            // serverIP must be set before this call; LoginToServer replaces "None" with the MAC
            // address.
            client = new CMDClient(serverIP, serverPort, "None");
            // This first handler reacts only to IsNameExists; the full dispatcher,
            // client_CommandReceived, is attached after the first successful connection.
            client.CommandReceived += new CommandReceivedEventHandler(CommandReceived);
            client.ConnectingSuccessed += new ConnectingSuccessedEventHandler(client_ConnectingSuccessed);
            client.ConnectingFailed += new ConnectingFailedEventHandler(client_ConnectingFailed);
            client.NetworkAlived += new NetworkAlivedEventHandler(client_NetworkAlived);
            client.NetworkDead += new NetworkDeadEventHandler(client_NetworkDead);
            client.DisconnectedFromServer += new DisconnectedEventHandler(client_DisconnectedFromServer);
            client.ServerDisconnected += new ServerDisconnectedEventHandler(client_ServerDisconnected);
            // Must come before the first login, because that login is skipped when RedMuerta is
            // true.
            EstableceEstadoInicialDeRed();
            LoginToServer();
            // From here on, each clsPrinters event sends its table's rows to the server on a
            // worker thread.
            clsPrinters.OnMinutoCumplidoEvento += new clsPrinters.OnMinutoCumplidoHandler(clsPrinters_OnMinutoCumplidoEvento);
        }

        static void clsPrinters_OnMinutoCumplidoEvento(Data.baseDataSet.ImpresionesDataTable Tabla)
        {
            // A fresh BackgroundWorker for each event, so the table passed in is processed off the
            // thread that raised the event.
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerAsync(Tabla);
        }

        static void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Data.baseDataSet.ImpresionesDataTable Tabla = (Data.baseDataSet.ImpresionesDataTable)e.Argument;
            foreach(baseDataSet.ImpresionesRow Registro in Tabla) 
            {
                // Each row becomes one PRINTER command whose payload starts and ends with "~".
                // Between the separators come FechaID, fecha, Estado, ID, Impresora,
                // NombreTrabajo, both page counts and the announced machine name; for example,
                // fields a and b alone would give "~a~b~".
                string Separador = "~";
                string Paquete = Separador;
                Paquete += Registro.FechaID + Separador;
                Paquete += Registro.fecha + Separador;
                Paquete += Registro.Estado + Separador;
                Paquete += Registro.ID + Separador;
                Paquete += Registro.Impresora + Separador;
                Paquete += Registro.NombreTrabajo + Separador;
                Paquete += Registro.NumPaginasEnviadas + Separador;
                Paquete += Registro.NumPaginasImpresas + Separador;
                // NombreFalsoMaquina queries the Parametrica table on every read, so this is one
                // database query per row.
                Paquete += clsComun.NombreFalsoMaquina + Separador;
                // Rows handled while disconnected are dropped, because SendCommand writes only
                // when a writer exists.
                client.SendCommand(new Command(CommandType.PRINTER, client.IP, Paquete));

            }
        }

        

        public static void client_NetworkDead(object sender, EventArgs e)
        {
            RaiseLanzaMensaje("Red Inactiva ");
        }

        public static bool conectado
        {
            get { return conectado_; }
            // Raises CambioEstado only when the value really changes, but logs every assignment,
            // including a repeated value.
            set 
            {
                    if (conectado_ != value)
                    {
                        conectado_ = value;
                        if (value == true)
                        {
                            RaiseCambioEstado(US_PULSAR_CLIENTE_1_0.frmPrincipal.EstadoVentanaEnum.Conectado);
                        }
                        else
                        {
                            RaiseCambioEstado(US_PULSAR_CLIENTE_1_0.frmPrincipal.EstadoVentanaEnum.Desconectado);
                        }
                    }
                    RaiseLanzaMensaje("conectado " + value);
            }
        }

        public static frmPublicidadDerecha frmpubli = new frmPublicidadDerecha();
        
        /// <summary>
        /// Runs on the client's read thread for each command once attached, so subscribers reached
        /// through RaiseComando and RaiseCambioEstado are called on that thread too.
        /// </summary>
        static void client_CommandReceived(object sender, CommandEventArgs e)
        {            
            RaiseLanzaMensaje("Command_IN " + e.Command.CommandType);
            switch (e.Command.CommandType)
            {
                case CommandType.Message:
                    if (!e.Command.Target.Equals(IPAddress.Broadcast))
                    {
                        break;
                    }
                    else
                        return;
                case CommandType.FreeCommand:
                    {
                        string[] nombres = e.Command.MetaData.Split(':');
                        break;
                    }
                case CommandType.SendClientList:
                    {
                        string[] nombres = e.Command.MetaData.Split(':');
                        break;
                    }

                case CommandType.PRINTER:
                {
                        US_PULSAR_CLIENTE_1_0.utilidadess.clsPrinters.borrarFila(e.Command.MetaData);
                        break;
                }
                case CommandType.CERRAR_APLICACIONES:
                    {
                        clsActividades ACTIVIDADES = new clsActividades();
                        ACTIVIDADES.cierraTodasLasAplicacionesAbiertas();
                        break;
                    }
                case CommandType.identificar:
                    RaiseComando(e);
                    break;
                case CommandType.PCRestart:
                    clsActividades PCreinicio = new clsActividades();
                    // The argument uses the standard Windows shutdown switches: restart, zero
                    // delay, forced. PCShutDown below passes power off instead of restart.
                    PCreinicio.PowerMaquina("-r -t 00 -f");
                    break;
                case CommandType.PCShutDown:
                    clsActividades PCapagado = new clsActividades();
                    PCapagado.PowerMaquina("-s -t 00 -f");
                    break;  
                case CommandType.falsonombre:
                {
                    // The setter saves this in the Parametrica table, and it then appears at the
                    // end of every printer packet built in worker_DoWork.
                    clsComun.NombreFalsoMaquina = e.Command.MetaData;
                    break;                    
                }
                case CommandType.cifrado:
                {
                    // The clsComun setter writes it to the Parametrica table and caches it only if
                    // that write succeeds.
                    clsComun.claveSuperAdministrador = e.Command.MetaData;
                    break;
                }
                case CommandType.ConexionRefusadaPorCampo:
                {
                    // The state is raised before Disconnect, and Disconnect's
                    // DisconnectedFromServer handler then raises Desconectado as well. That path
                    // does not call LoginToServer, so no new attempt starts until another event,
                    // such as NetworkAlived, calls it.
                    RaiseCambioEstado(US_PULSAR_CLIENTE_1_0.frmPrincipal.EstadoVentanaEnum.ConexionRefusadaPorCampo);
                    client.Disconnect();
                    break;
                }
                case CommandType.Sesion:
                    {
                        RaiseComando(e);
                        break;
                    }
                case CommandType.GranTotal:
                    {
                        RaiseComando(e);
                        break;
                    }
                case CommandType.TotalProductos:
                    {
                        RaiseComando(e);
                        break;
                    }
                case CommandType.TotalFotocopias:
                    {
                        RaiseComando(e);
                        break;
                    }
                case CommandType.TotalImpresiones:
                    {
                        RaiseComando(e);
                        break;
                    }
                case CommandType.TiempoActual:
                    {
                        RaiseComando(e);
                        break;
                    } 
                case CommandType.FaltaCobrar:
                    {
                        RaiseComando(e);
                        break;
                    }
                case CommandType.Limitada:
                    {
                        // Convert.ToBoolean accepts "True" or "False" in any letter case; any
                        // other text throws a FormatException, which this method does not catch.
                        limitada = Convert.ToBoolean(e.Command.MetaData);
                        break;
                    }
                case CommandType.TiempoLimite:
                    {
                        // The limit is stored first, then the current local time is saved under
                        // horainicial; for example, 90 arriving at 10:00 leaves 90 and 10:00 in
                        // the table. A non-numeric value throws here before anything is stored.
                        minutospermitidos = Convert.ToInt64(e.Command.MetaData);
                        try
                        {
                            ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
                            // An update that changes 0 rows means the key is missing, so the key
                            // is inserted; the properties below use the same update-then-insert
                            // steps.
                            if (PARAMETRICA.UpdateQuery(System.DateTime.Now.ToString(), "horainicial") == 0)
                            {
                                PARAMETRICA.InsertQuery("horainicial", System.DateTime.Now.ToString());
                            }
                        }
                        catch (Exception)
                        { 
                        }
                        break;
                    }
                // These types are accepted but cause no action in this dispatcher.
                case CommandType.PCRestartWithTimer:
                case CommandType.PCLogOFF:
                case CommandType.PCLogOFFWithTimer:
                case CommandType.PCShutDownWithTimer:
                case CommandType.ClientLoginInform:
                case CommandType.ClientLogOffInform:
                case CommandType.IsNameExists:
                case CommandType.confirmarAuten:
                default:
                    break;
            }
        }

        /// <summary>
        /// Reached after CMDClient's pause, so calling LoginToServer here retries until a connect
        /// succeeds or the network is reported down.
        /// </summary>
        static void client_ConnectingFailed(object sender, EventArgs e)
        {
            
            RaiseCambioEstado(US_PULSAR_CLIENTE_1_0.frmPrincipal.EstadoVentanaEnum.Desconectado);
            RaiseLanzaMensaje("Fallo de Conexion");
            LoginToServer();
        }
        public static string MacAdress
        {
            get
            {
                // The first lookup is cached and takes the first entry from leerMACaddress. With
                // no entries, it shows an error, asks the message loop to end and returns the
                // still-empty value, so the next read tries again.
                if (MacAdress_ == "")
                {
                    Utilidades util = new Utilidades();
                    System.Collections.ArrayList macaddres = util.leerMACaddress();
                    if (macaddres.Count == 0)
                    {
                        MessageBox.Show("El equipo no tiene tarjeta de Red, El equipo no recibirá conexiones entrantes", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        System.Windows.Forms.Application.ExitThread(); 
                        return MacAdress_;
                    }
                    MacAdress_ = macaddres[0].ToString();
                }
                return MacAdress_;
            }
            set
            {
                MacAdress_ = value;
            }
        }

        /// <summary>
        /// The setter keeps the value in memory, then writes it to Parametrica; a database error is
        /// ignored and the in-memory value still holds.
        /// </summary>
        public static Int64 minutospermitidos
        {
            get
            {
                return minutospermitidos_;
            }
            set
            {
                minutospermitidos_ = value;
                try
                {
                    ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
                    if (PARAMETRICA.UpdateQuery(value.ToString(), "minutospermitidos") == 0)
                    {
                        PARAMETRICA.InsertQuery("minutospermitidos", value.ToString());
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Stored the same way as minutospermitidos: in memory first, then in Parametrica, ignoring
        /// database errors.
        /// </summary>
        public static bool limitada
        {
            get
            {
                return limitada_;
            }
            set
            {
                limitada_ = value;
                try
                {
                    ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
                    if (PARAMETRICA.UpdateQuery(value.ToString(), "limitada") == 0)
                    {
                        PARAMETRICA.InsertQuery("limitada", value.ToString());
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        private static void RaiseComando(CommandEventArgs comando)
        {
            if (LlegoComando_ != null)
            {
                LlegoComando_.Invoke(comando);
            }
        }
        private static void RaiseLanzaMensaje(string Mensaje)
        {
            if (LanzaMensaje_ != null)
            {
                LanzaMensaje_.Invoke(Mensaje);
            }
        }

        /// <summary>
        /// Raised when the read loop ends on a connection that Disconnect had not closed; a new
        /// login starts at once.
        /// </summary>
        static void client_ServerDisconnected(object sender, EventArgs e)
        {
            RaiseCambioEstado(US_PULSAR_CLIENTE_1_0.frmPrincipal.EstadoVentanaEnum.Desconectado);
            RaiseLanzaMensaje("Desconectado ");
            LoginToServer();
        }

        /// <summary>
        /// An IsNameExists reply whose MetaData equals "true", compared without regard to case,
        /// drops the connection through Disconnect, so no automatic login follows.
        /// </summary>
        static void CommandReceived(object sender, CommandEventArgs e)
        {
            if ((e.Command.CommandType == CommandType.IsNameExists) && (e.Command.MetaData.ToLower() == bool.TrueString.ToLower()))
            {
                client.Disconnect();
            }
        }

        /// <summary>
        /// The network handler sets RedMuerta to false before raising this event, so the login
        /// attempt here is not skipped.
        /// </summary>
        static void client_NetworkAlived(object sender, EventArgs e)
        {
            RaiseLanzaMensaje("Red Activa ");
            LoginToServer();
        }

        private static void RaiseCambioEstado(US_PULSAR_CLIENTE_1_0.frmPrincipal.EstadoVentanaEnum estado)
        {
            if (CambioEstado_ != null)
            {
                CambioEstado_.Invoke(estado);
            }
            
        }
        /// <summary>
        /// Reached only through Disconnect, so unlike client_ServerDisconnected it does not start a
        /// new login.
        /// </summary>
        static void client_DisconnectedFromServer(object sender, EventArgs e)
        {
            RaiseCambioEstado(US_PULSAR_CLIENTE_1_0.frmPrincipal.EstadoVentanaEnum.Desconectado);
            RaiseLanzaMensaje("Desconectado ");
        }

        static void client_ConnectingSuccessed(object sender, EventArgs e)
        {
            RaiseCambioEstado(US_PULSAR_CLIENTE_1_0.frmPrincipal.EstadoVentanaEnum.Conectado);
            // Runs on the connect thread before its read loop starts, so replies to the commands
            // sent here are read only after this handler returns and client_CommandReceived is
            // attached.
            client.SendCommand(new Milatix.CommandClient.Command(CommandType.IsNameExists, client.IP, client.NetworkName));
            if (client.Connected)
            {
                if (!enlazadoCommandReceived)
                {
                    client.CommandReceived += new CommandReceivedEventHandler(client_CommandReceived);
                    enlazadoCommandReceived = true;
                }
                client.SendCommand(new Milatix.CommandClient.Command(CommandType.FreeCommand, IPAddress.Broadcast, client.IP + ":" + client.NetworkName));
                client.SendCommand(new Milatix.CommandClient.Command(CommandType.SendClientList, client.ServerIP));
                client.SendCommand(new Milatix.CommandClient.Command(CommandType.USER, client.IP, Environment.UserName));
                RaiseLanzaMensaje("Conectado ");
            }
        }

    }
}
