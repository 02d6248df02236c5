using System;

namespace Milatix.CommandClient
{
    /// <summary>
    /// A command that arrived from the server.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(Command command)
        {
            Command = command;
        }

        public Command Command { get; private set; }
    }
}
