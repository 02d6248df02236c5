/*
 * Keeps one TCP connection to a server and turns it into events. ConnectToServer starts a thread
 * that connects, then stores the socket and a BinaryWriter under a shared lock, raises
 * ConnectingSuccessed and reads Command objects in a loop, raising CommandReceived for each one; a
 * failed connect raises ConnectingFailed instead. SendCommand writes through the same writer under
 * that lock. Cerrar clears both fields, so only the first of Disconnect or the ending read loop
 * raises its event. Network availability changes from the system are copied into RedMuerta and
 * raised as NetworkAlived or NetworkDead.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using US_PULSAR_CLIENTE_1_0.utilidadess;

namespace Milatix.CommandClient
{
    #region Event Delegates

    public delegate void CommandReceivedEventHandler(object sender, CommandEventArgs e);

    public delegate void CommandSentEventHandler(object sender, EventArgs e);

    public delegate void CommandSendingFailedEventHandler(object sender, EventArgs e);

    public delegate void ConnectingSuccessedEventHandler(object sender, EventArgs e);

    public delegate void ConnectingFailedEventHandler(object sender, EventArgs e);

    public delegate void NetworkAlivedEventHandler(object sender, EventArgs e);

    public delegate void NetworkDeadEventHandler(object sender, EventArgs e);

    public delegate void DisconnectedEventHandler(object sender, EventArgs e);

    public delegate void ServerDisconnectedEventHandler(object sender, ServerEventArgs e);

    #endregion

    /// <summary>
    /// The client's connection to the café's server. It connects and reads on background threads and raises
    /// its events there.
    /// </summary>
    public class CMDClient
    {
        /// <summary>
        /// Guards tcp_, escritor_ and IP, so a sender never writes to a writer that Cerrar has just
        /// dropped or that belongs to an earlier connection.
        /// </summary>
        private readonly object bloqueo_ = new object();
        private readonly int port_;
        private TcpClient tcp_;
        private BinaryWriter escritor_;

        public CMDClient(IPAddress serverIP, int port, string networkName)
        {
            ServerIP = serverIP;
            port_ = port;
            NetworkName = networkName;
            // The handler is attached to a static system event, so it can fire on a system thread
            // and is never detached by this class.
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
        }

        public event CommandReceivedEventHandler CommandReceived;
        public event ConnectingSuccessedEventHandler ConnectingSuccessed;
        public event ConnectingFailedEventHandler ConnectingFailed;
        public event NetworkAlivedEventHandler NetworkAlived;
        public event NetworkDeadEventHandler NetworkDead;
        public event DisconnectedEventHandler DisconnectedFromServer;
        public event ServerDisconnectedEventHandler ServerDisconnected;

        public IPAddress ServerIP { get; private set; }
        public string NetworkName { get; set; }
        /// <summary>This PC's address on the connection.</summary>
        public IPAddress IP { get; private set; }
        /// <summary>
        /// True from ConnectToServer until the attempt ends either way; clsControl.LoginToServer
        /// checks it so it does not start a second attempt.
        /// </summary>
        public bool conectando { get; private set; }
        public bool RedMuerta { get; set; }

        public bool Connected
        {
            get
            {
                // Copied to a local so the null check and the Connected read see the same object
                // even if Cerrar clears tcp_ in between.
                TcpClient tcp = tcp_;
                return tcp != null && tcp.Connected;
            }
        }

        public void ConnectToServer()
        {
            conectando = true;
            new Thread(Conectar) { IsBackground = true }.Start();
        }

        public void SendCommand(Command cmd)
        {
            // Before the first connect and after Cerrar, escritor_ is null and the command is
            // dropped; an IOException from the stream is swallowed the same way.
            lock (bloqueo_)
            {
                try
                {
                    if (escritor_ != null)
                        cmd.Write(escritor_);
                }
                catch (IOException)
                {
                }
            }
        }

        public void Disconnect()
        {
            // tcp_ is read outside the lock, but Cerrar checks it again inside, so nothing is
            // raised if the read loop already closed this connection. Once Disconnect has closed
            // it, the read loop's own Cerrar returns false, so ServerDisconnected, which
            // clsControl answers with a new login, is not raised.
            if (Cerrar(tcp_) && DisconnectedFromServer != null)
                DisconnectedFromServer(this, EventArgs.Empty);
        }

        private void Conectar()
        {
            TcpClient tcp = new TcpClient();
            try
            {
                tcp.Connect(ServerIP, port_);
            }
            catch (Exception)
            {
                tcp.Close();
                // A pause, so that the new login that the handler starts at once does not spin.
                Thread.Sleep(3000);
                // Cleared before ConnectingFailed is raised, because a handler that calls
                // LoginToServer at once checks this flag and would otherwise skip the retry.
                conectando = false;
                if (ConnectingFailed != null)
                    ConnectingFailed(this, EventArgs.Empty);
                return;
            }
            lock (bloqueo_)
            {
                // All three are set together, so SendCommand sees either no connection or a
                // complete one.
                tcp_ = tcp;
                escritor_ = new BinaryWriter(tcp.GetStream());
                IP = ((IPEndPoint)tcp.Client.LocalEndPoint).Address;
            }
            conectando = false;
            if (ConnectingSuccessed != null)
                ConnectingSuccessed(this, EventArgs.Empty);
            BinaryReader lector = new BinaryReader(tcp.GetStream());
            while (true)
            {
                Command cmd;
                try
                {
                    // Any failure ends the loop, including a stream closed by Disconnect, and the
                    // thread then runs the check below and exits.
                    cmd = Command.Read(lector);
                }
                catch (Exception)
                {
                    break;
                }
                if (CommandReceived != null)
                    CommandReceived(this, new CommandEventArgs(cmd));
            }
            // A connection that Disconnect closed is no longer the current one.
            if (Cerrar(tcp) && ServerDisconnected != null)
                ServerDisconnected(this, new ServerEventArgs());
        }

        /// <summary>
        /// Closes the connection when it is still the current one, and says whether it was.
        /// </summary>
        private bool Cerrar(TcpClient tcp)
        {
            lock (bloqueo_)
            {
                if (tcp == null || tcp != tcp_)
                    return false;
                tcp_ = null;
                escritor_ = null;
                tcp.Close();
                return true;
            }
        }

        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            RedMuerta = !e.IsAvailable;
            if (e.IsAvailable && NetworkAlived != null)
                NetworkAlived(this, EventArgs.Empty);
            else if (!e.IsAvailable && NetworkDead != null)
                NetworkDead(this, EventArgs.Empty);
        }
    }
}
