/*
 * Stands in for the server on loopback so tests can watch and answer the client. Iniciar binds the
 * listener, and a background thread wraps each accepted client in a Conexion and queues it for
 * Siguiente. Each Conexion decodes incoming commands on its own thread into a queue. Recibir and
 * CerradaPorElCliente read that queue, and Enviar writes back on the same stream. Iniciar must run
 * before Siguiente or Detener.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Milatix.CommandClient;
using Xunit;

namespace Pruebas
{
    /// <summary>
    /// A listener on 127.0.0.1 that speaks the client's wire format, in the café server's place.
    /// </summary>
    class ServidorPrueba
    {
        private TcpListener escucha_;
        public readonly BlockingCollection<Conexion> Conexiones = new BlockingCollection<Conexion>();
        /// <summary>
        /// Left at 0, the system picks a free port, and Iniciar writes the bound port back.
        /// </summary>
        public int Puerto;

        public void Iniciar()
        {
            escucha_ = new TcpListener(IPAddress.Loopback, Puerto);
            escucha_.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            escucha_.Start();
            Puerto = ((IPEndPoint)escucha_.LocalEndpoint).Port;
            // The thread keeps its own reference, so a later Iniciar replacing escucha_ does not
            // change it.
            TcpListener escucha = escucha_;
            new Thread(delegate ()
            {
                try
                {
                    // Once Detener stops the listener, AcceptTcpClient throws and the empty catch
                    // ends the thread.
                    while (true)
                        Conexiones.Add(new Conexion(escucha.AcceptTcpClient()));
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
        }

        public void Detener()
        {
            escucha_.Stop();
        }

        public Conexion Siguiente()
        {
            Conexion conexion;
            Assert.True(Conexiones.TryTake(out conexion, 15000), "the client did not connect");
            return conexion;
        }
    }

    class Conexion
    {
        private readonly TcpClient tcp_;
        private readonly BinaryWriter escritor_;
        private readonly BlockingCollection<Command> recibidos_ = new BlockingCollection<Command>();

        public Conexion(TcpClient tcp)
        {
            tcp_ = tcp;
            escritor_ = new BinaryWriter(tcp.GetStream());
            // Reader and writer share one network stream, with reads done on a separate thread.
            BinaryReader lector = new BinaryReader(tcp.GetStream());
            new Thread(delegate ()
            {
                try
                {
                    while (true)
                        recibidos_.Add(Command.Read(lector));
                }
                catch (Exception)
                {
                    // Any read failure, including the client closing, completes the queue, so
                    // waiting takers return at once.
                    recibidos_.CompleteAdding();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The next command of the given type that the client sends.
        /// </summary>
        public Command Recibir(CommandType tipo)
        {
            Command cmd;
            // Commands of other types are dropped; each wait allows 10 s.
            do
                Assert.True(recibidos_.TryTake(out cmd, 10000), "no " + tipo + " arrived");
            while (cmd.CommandType != tipo);
            return cmd;
        }

        /// <summary>
        /// Whether the client closes the connection within a few seconds.
        /// </summary>
        public bool CerradaPorElCliente()
        {
            Command cmd;
            while (recibidos_.TryTake(out cmd, 5000))
            {
            }
            // This is true only after CompleteAdding ran and the queue is empty.
            return recibidos_.IsCompleted;
        }

        public void Enviar(CommandType tipo, string metaData)
        {
            new Command(tipo, IPAddress.Loopback, metaData).Write(escritor_);
        }

        public void Cerrar()
        {
            // Closing the socket makes the reader thread's read fail, which completes the queue.
            tcp_.Close();
        }
    }
}
