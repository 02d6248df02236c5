// Stand-in for the café's server, the program that commands the café's PCs: just enough to try the client here.
// It listens on 127.0.0.1 and port 8000 (or the first argument), speaks the client's wire format (Command.cs),
// prints each command it receives, answers IsNameExists ("True" only when another connected client already has
// that name) and PRINTER (with the record's FechaID), and sends each line typed on its standard input,
// "TYPE [metadata]", to every connected client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Milatix.CommandClient;

namespace ServidorCafe
{
    class Cliente
    {
        public BinaryWriter Escritor;
        public string Nombre;

        public void Enviar(Command cmd)
        {
            lock (this)
            {
                try
                {
                    cmd.Write(Escritor);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    static class Program
    {
        static readonly List<Cliente> clientes = new List<Cliente>();

        static void Main(string[] args)
        {
            TcpListener escucha = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 8000);
            escucha.Start();
            Console.WriteLine("listening on " + escucha.LocalEndpoint);
            new Thread(delegate ()
            {
                while (true)
                {
                    TcpClient tcp = escucha.AcceptTcpClient();
                    new Thread(delegate () { Atender(tcp); }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            string linea;
            while ((linea = Console.ReadLine()) != null)
            {
                string[] partes = linea.Trim().Split(new[] { ' ' }, 2);
                CommandType tipo;
                if (!Enum.TryParse(partes[0], out tipo))
                {
                    Console.WriteLine("unknown command type: " + partes[0]);
                    continue;
                }
                Command cmd = new Command(tipo, IPAddress.Broadcast, partes.Length > 1 ? partes[1] : "");
                lock (clientes)
                    clientes.ForEach(c => c.Enviar(cmd));
            }
            Thread.Sleep(Timeout.Infinite);
        }

        static void Atender(TcpClient tcp)
        {
            string quien = tcp.Client.RemoteEndPoint.ToString();
            Console.WriteLine(quien + " connected");
            Cliente cliente = new Cliente { Escritor = new BinaryWriter(tcp.GetStream()) };
            lock (clientes)
                clientes.Add(cliente);
            BinaryReader lector = new BinaryReader(tcp.GetStream());
            try
            {
                while (true)
                {
                    Command cmd = Command.Read(lector);
                    Console.WriteLine(quien + " " + cmd.CommandType + " " + cmd.Target + " " + cmd.MetaData);
                    if (cmd.CommandType == CommandType.IsNameExists)
                    {
                        bool existe;
                        lock (clientes)
                        {
                            existe = clientes.Exists(c => c != cliente && c.Nombre == cmd.MetaData);
                            cliente.Nombre = cmd.MetaData;
                        }
                        cliente.Enviar(new Command(CommandType.IsNameExists, cmd.Target, existe.ToString()));
                    }
                    else if (cmd.CommandType == CommandType.PRINTER)
                    {
                        cliente.Enviar(new Command(CommandType.PRINTER, cmd.Target, cmd.MetaData.Split('~')[1]));
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (clientes)
                clientes.Remove(cliente);
            tcp.Close();
            Console.WriteLine(quien + " disconnected");
        }
    }
}
