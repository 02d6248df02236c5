using System.IO;
using System.Net;

namespace Milatix.CommandClient
{
    /// <summary>
    /// A command between the client and the café's server. On the connection it is an Int32 CommandType,
    /// then the target IP and the metadata as BinaryWriter strings.
    /// </summary>
    public class Command
    {
        public Command(CommandType type, IPAddress target, string metaData)
        {
            CommandType = type;
            Target = target;
            MetaData = metaData;
        }

        public Command(CommandType type, IPAddress target)
            : this(type, target, "")
        {
        }

        public CommandType CommandType { get; private set; }
        public IPAddress Target { get; private set; }
        public string MetaData { get; private set; }

        internal void Write(BinaryWriter writer)
        {
            writer.Write((int)CommandType);
            writer.Write(Target.ToString());
            writer.Write(MetaData);
            writer.Flush();
        }

        internal static Command Read(BinaryReader reader)
        {
            CommandType type = (CommandType)reader.ReadInt32();
            IPAddress target = IPAddress.Parse(reader.ReadString());
            return new Command(type, target, reader.ReadString());
        }
    }
}
