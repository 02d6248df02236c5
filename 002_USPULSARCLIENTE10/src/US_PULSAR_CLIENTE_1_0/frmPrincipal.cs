/*
 * Shows the connection state, clsControl's messages and the commands received from the server in
 * three controls, fed by clsControl's static events. On load it reads the server address from the
 * serverIP application setting. It subscribes its handlers and only then calls inicializaCliente,
 * so events raised while the client starts are not lost.
 */
using System;
using System.Configuration;
using System.Net;
using System.Windows.Forms;
using Milatix.CommandClient;
using US_PULSAR_CLIENTE_1_0.ComandCliente;

namespace US_PULSAR_CLIENTE_1_0
{
    /// <summary>
    /// The main window: the connection's state, clsControl's messages and the server's commands.
    /// </summary>
    public partial class frmPrincipal : Form
    {
        public enum EstadoVentanaEnum
        {
            Conectado,
            Desconectado,
            ConexionRefusadaPorCampo
        }

        public frmPrincipal()
        {
            InitializeComponent();
        }

        private void frmPrincipal_Load(object sender, EventArgs e)
        {
            // IPAddress.Parse throws when the serverIP setting is missing or is not an address,
            // and this happens before any handler is subscribed.
            clsControl.serverIP = IPAddress.Parse(ConfigurationManager.AppSettings["serverIP"]);
            clsControl.CambioEstado += new clsControl.CambioEstadoHandler(clsControl_CambioEstado);
            clsControl.LanzaMensaje += new clsControl.LanzaMensajeHandler(clsControl_LanzaMensaje);
            clsControl.LlegoComando += new clsControl.LlegoComandoHandler(clsControl_LlegoComando);
            clsControl.inicializaCliente();
        }

        // clsControl raises these on the connection's threads.
        private void clsControl_CambioEstado(EstadoVentanaEnum Estado)
        {
            // BeginInvoke posts the change to the UI thread and returns at once. Controls may only
            // be touched from the thread that created them.
            BeginInvoke((MethodInvoker)delegate { lblEstado.Text = Estado.ToString(); });
        }

        private void clsControl_LanzaMensaje(string Mensaje)
        {
            BeginInvoke((MethodInvoker)delegate { lstMensajes.Items.Add(Mensaje); });
        }

        private void clsControl_LlegoComando(CommandEventArgs comando)
        {
            BeginInvoke((MethodInvoker)delegate { lstComandos.Items.Add(comando.Command.CommandType + " " + comando.Command.MetaData); });
        }
    }
}
