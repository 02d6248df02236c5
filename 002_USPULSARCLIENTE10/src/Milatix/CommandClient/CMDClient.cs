using System;
using System.Net.Sockets;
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
}
