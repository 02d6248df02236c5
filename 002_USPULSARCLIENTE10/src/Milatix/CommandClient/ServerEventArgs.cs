using System;

namespace Milatix.CommandClient
{
    /// <summary>
    /// Raised with ServerDisconnected, when the server closed the connection.
    /// </summary>
    public class ServerEventArgs : EventArgs
    {
    }
}
