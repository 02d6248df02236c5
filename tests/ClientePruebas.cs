/*
 * Runs the real client against an in-process ServidorPrueba and checks what reaches the server and
 * what the client raises. ClienteFixture deletes the XML store, starts the server, points
 * clsControl at it, feeds its three events into queues and waits for the first login. Each test
 * then talks to the client through fx.Actual. xUnit runs the tests of one class one after another,
 * and they share one logged-in client, so a test that drops the connection logs in again before it
 * ends. ClsComunPruebas works only on the store and on clsComun.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Milatix.CommandClient;
using US_PULSAR_CLIENTE_1_0;
using US_PULSAR_CLIENTE_1_0.ComandCliente;
using US_PULSAR_CLIENTE_1_0.Data;
using US_PULSAR_CLIENTE_1_0.Data.baseDataSetTableAdapters;
using US_PULSAR_CLIENTE_1_0.utilidadess;
using Xunit;
using Estado = US_PULSAR_CLIENTE_1_0.frmPrincipal.EstadoVentanaEnum;

namespace Pruebas
{
    /// <summary>
    /// One client, started as the main window starts it, logged in to a test server; clsControl is static, so
    /// every test of the client shares it and leaves it logged in.
    /// </summary>
    public class ClienteFixture : IDisposable
    {
        internal readonly ServidorPrueba Servidor = new ServidorPrueba();
        /// <summary>
        /// Blocking queues let the test thread wait for events that the client raises on its own
        /// threads.
        /// </summary>
        public readonly BlockingCollection<Estado> Estados = new BlockingCollection<Estado>();
        public readonly BlockingCollection<string> Mensajes = new BlockingCollection<string>();
        public readonly BlockingCollection<CommandEventArgs> Comandos = new BlockingCollection<CommandEventArgs>();
        /// <summary>
        /// Each Login replaces this connection, so after a reconnection the tests talk to the
        /// newest one.
        /// </summary>
        internal Conexion Actual;
        internal Command[] PrimerLogin;
        public Estado PrimerEstado;

        public ClienteFixture()
        {
            // Deleting the file before the client starts makes the parameter checks begin from an
            // empty store.
            File.Delete(baseDataSet.Archivo);
            Servidor.Iniciar();
            clsControl.serverIP = IPAddress.Loopback;
            clsControl.serverPort = Servidor.Puerto;
            // These subscriptions are made before inicializaCliente, as the main window does, so
            // the first state change is caught.
            clsControl.CambioEstado += delegate (Estado e) { Estados.Add(e); };
            clsControl.LanzaMensaje += delegate (string m) { Mensajes.Add(m); };
            clsControl.LlegoComando += delegate (CommandEventArgs c) { Comandos.Add(c); };
            clsControl.inicializaCliente();
            PrimerLogin = Login();
            // This takes whichever state comes first. The login test then checks that it was
            // Conectado.
            PrimerEstado = Esperar(Estados, e => true);
        }

        /// <summary>
        /// Takes the client's next connection and the commands of its login.
        /// </summary>
        internal Command[] Login()
        {
            Actual = Servidor.Siguiente();
            // The commands must arrive in this order: IsNameExists, FreeCommand, SendClientList,
            // USER. The login test reads them by these indexes 0 to 3.
            return new Command[]
            {
                Actual.Recibir(CommandType.IsNameExists), Actual.Recibir(CommandType.FreeCommand),
                Actual.Recibir(CommandType.SendClientList), Actual.Recibir(CommandType.USER)
            };
        }

        /// <summary>
        /// Checks that the client, having disconnected on purpose, does not connect again by itself, then logs it in.
        /// </summary>
        internal void SinReconexion()
        {
            Conexion otra;
            // Waits 2000 ms for any new connection. If one arrives, the client reconnected by
            // itself.
            Assert.False(Servidor.Conexiones.TryTake(out otra, 2000), "the client connected again");
            // Only an explicit LoginToServer brings the client back, which leaves the fixture
            // logged in for the next test.
            clsControl.LoginToServer();
            Login();
        }

        public static T Esperar<T>(BlockingCollection<T> cola, Func<T, bool> condicion)
        {
            T valor;
            // Each item may take up to 15000 ms to arrive. Items that fail the condition are
            // thrown away, so waiting for Desconectado discards a Conectado that was still queued.
            do
                Assert.True(cola.TryTake(out valor, 15000), "it did not come");
            while (!condicion(valor));
            return valor;
        }

        /// <summary>
        /// Returns once the client has handled every command sent before.
        /// </summary>
        public void Procesado()
        {
            // Sesion commands reach LlegoComando. Seeing "fin" there relies on the client handling
            // one connection's commands in order.
            Actual.Enviar(CommandType.Sesion, "fin");
            Esperar(Comandos, c => c.Command.MetaData == "fin");
        }

        public void Dispose()
        {
            Servidor.Detener();
        }
    }

    public class ClientePruebas : IClassFixture<ClienteFixture>
    {
        private readonly ClienteFixture fx;

        public ClientePruebas(ClienteFixture fixture)
        {
            fx = fixture;
        }

        [Fact]
        public void Login_SendsTheMacAsNameThenFreeCommandClientListAndUser()
        {
            // The first MAC that leerMACaddress finds is the name the client must send with
            // IsNameExists.
            string mac = new Utilidades().leerMACaddress()[0].ToString();
            Command[] login = fx.PrimerLogin;
            Assert.Equal(Estado.Conectado, fx.PrimerEstado);
            Assert.Equal(mac, login[0].MetaData);
            Assert.Equal(IPAddress.Broadcast, login[1].Target);
            Assert.Equal(clsControl.client.IP + ":" + mac, login[1].MetaData);
            Assert.Equal(IPAddress.Loopback, login[2].Target);
            Assert.Equal(Environment.UserName, login[3].MetaData);
        }

        [Fact]
        public void ServerDropAndFailedConnection_ShowDesconectadoAndLogInAgain()
        {
            // First case: the server drops the connection. The client must show Desconectado and
            // connect again by itself, which Login waits for.
            fx.Actual.Cerrar();
            ClienteFixture.Esperar(fx.Estados, e => e == Estado.Desconectado);
            fx.Login();

            // Second case: the server is stopped, so the client's new attempt must fail with
            // "Fallo de Conexion". After the restart the client must still log in again.
            fx.Servidor.Detener();
            fx.Actual.Cerrar();
            ClienteFixture.Esperar(fx.Mensajes, m => m == "Fallo de Conexion");
            fx.Servidor.Iniciar();
            fx.Login();
        }

        [Fact]
        public void IsNameExists_TrueDisconnectsForGoodAndFalseKeepsTheConnection()
        {
            // "False" means the name is free, so after Procesado the client must still be
            // connected.
            fx.Actual.Enviar(CommandType.IsNameExists, "False");
            fx.Procesado();
            Assert.True(clsControl.client.Connected);

            // "True" means another client already has the name. The client must close the socket
            // itself and stay away until SinReconexion logs it in.
            fx.Actual.Enviar(CommandType.IsNameExists, "True");
            Assert.True(fx.Actual.CerradaPorElCliente());
            ClienteFixture.Esperar(fx.Estados, e => e == Estado.Desconectado);
            fx.SinReconexion();
        }

        [Fact]
        public void ServerInformation_ReachesLlegoComando()
        {
            // Each type is sent with metadata such as "GranTotal 12". It must reach LlegoComando
            // unchanged and in the order it was sent.
            CommandType[] tipos =
            {
                CommandType.identificar, CommandType.Sesion, CommandType.GranTotal, CommandType.TotalProductos,
                CommandType.TotalFotocopias, CommandType.TotalImpresiones, CommandType.TiempoActual, CommandType.FaltaCobrar
            };
            foreach (CommandType tipo in tipos)
                fx.Actual.Enviar(tipo, tipo + " 12");
            foreach (CommandType tipo in tipos)
            {
                CommandEventArgs llegado = ClienteFixture.Esperar(fx.Comandos, c => true);
                Assert.Equal(tipo, llegado.Command.CommandType);
                Assert.Equal(tipo + " 12", llegado.Command.MetaData);
            }
        }

        [Fact]
        public void Settings_AreKeptInTheStore()
        {
            // The second falsonombre value, "07", must replace the first in the store.
            fx.Actual.Enviar(CommandType.falsonombre, "06");
            fx.Actual.Enviar(CommandType.falsonombre, "07");
            fx.Actual.Enviar(CommandType.cifrado, "clave");
            fx.Actual.Enviar(CommandType.Limitada, "True");
            fx.Actual.Enviar(CommandType.TiempoLimite, "90");
            fx.Procesado();

            ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
            // Each command maps to a parameter name: falsonombre to NombreFalsoMaquina, cifrado to
            // claveSuperAdministrador, Limitada to limitada and TiempoLimite to minutospermitidos.
            Assert.Equal("07", PARAMETRICA.GetData("NombreFalsoMaquina")[0]["Valor"]);
            Assert.Equal("clave", PARAMETRICA.GetData("claveSuperAdministrador")[0]["Valor"]);
            Assert.Equal("True", PARAMETRICA.GetData("limitada")[0]["Valor"]);
            Assert.Equal("90", PARAMETRICA.GetData("minutospermitidos")[0]["Valor"]);
            // There must be exactly one horainicial row.
            Assert.Equal(1, PARAMETRICA.GetData("horainicial").Rows.Count);
            Assert.Equal("07", clsComun.NombreFalsoMaquina);
            Assert.Equal("clave", clsComun.claveSuperAdministrador);
            // The values also reach clsControl, where "True" becomes the bool true and "90"
            // becomes the number 90.
            Assert.True(clsControl.limitada);
            Assert.Equal(90, clsControl.minutospermitidos);
        }

        [Fact]
        public void ConexionRefusadaPorCampo_ShowsItAndDisconnectsForGood()
        {
            fx.Actual.Enviar(CommandType.ConexionRefusadaPorCampo, "");
            // ConexionRefusadaPorCampo has its own window state. The client closes the connection
            // and does not come back by itself.
            ClienteFixture.Esperar(fx.Estados, e => e == Estado.ConexionRefusadaPorCampo);
            Assert.True(fx.Actual.CerradaPorElCliente());
            fx.SinReconexion();
        }

        [Fact]
        public void PowerCommands_RunShutdownWithTheirArguments()
        {
            // A fake shutdown script placed first on PATH writes its arguments to a file, so the
            // test sees what the client runs without turning off the machine. The script needs
            // /bin/sh and chmod.
            string carpeta = Path.Combine(Path.GetTempPath(), "shutdown-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            string salida = Path.Combine(carpeta, "argumentos");
            string falso = Path.Combine(carpeta, "shutdown");
            File.WriteAllText(falso, "#!/bin/sh\necho \"$*\" >> '" + salida + "'\n");
            Process.Start("chmod", "+x " + falso).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", carpeta + Path.PathSeparator + path);
            try
            {
                fx.Actual.Enviar(CommandType.PCRestart, "");
                fx.Actual.Enviar(CommandType.PCShutDown, "");
                fx.Procesado();
                // Polls up to 100 times at 100 ms, about 10 seconds, until both lines are written.
                // The script runs as a separate process and may still be running when Procesado
                // returns.
                for (int i = 0; i < 100 && (!File.Exists(salida) || File.ReadAllLines(salida).Length < 2); i++)
                    Thread.Sleep(100);
                string[] lineas = File.ReadAllLines(salida);
                // -r asks for a restart and -s for a power-off, both with a delay of 00 seconds
                // and -f to force it.
                Assert.Contains("-r -t 00 -f", lineas);
                Assert.Contains("-s -t 00 -f", lineas);
            }
            finally
            {
                // PATH is restored even when an assertion fails, because the process environment
                // is shared with the other tests.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void PrintRecords_AreSentWithTheFakeNameAndDeletedOnTheAnswer()
        {
            // The fake name must come out as the last field of the packet.
            clsComun.NombreFalsoMaquina = "07";
            baseDataSet ds = baseDataSet.Leer();
            // The values go in column order: FechaID, fecha, Estado, ID, Impresora, NombreTrabajo,
            // NumPaginasEnviadas, NumPaginasImpresas.
            ds.Impresiones.Rows.Add("F1", DateTime.Now, "Impreso", 4, "PDF", "tarea.doc", 2, 1);
            ds.Guardar();

            // Called directly so the test does not wait up to a minute for the timer.
            clsPrinters.MinutoCumplido();
            Command paquete = fx.Actual.Recibir(CommandType.PRINTER);
            // The packet's fields are separated by "~" and begin with FechaID. The date in the
            // middle is not checked, because its text depends on DateTime.Now.
            Assert.StartsWith("~F1~", paquete.MetaData);
            Assert.EndsWith("~Impreso~4~PDF~tarea.doc~2~1~07~", paquete.MetaData);

            // The server answers with the record's FechaID, and the client must then delete that
            // record from the store.
            fx.Actual.Enviar(CommandType.PRINTER, "F1");
            fx.Procesado();
            Assert.Equal(0, new ImpresionesTableAdapter().GetData().Rows.Count);
        }
    }

    public class ClsComunPruebas
    {
        [Fact]
        public void MinutosAHoras_PadsHoursAndMinutesToTwoDigits()
        {
            // 125 minutes is 2 hours and 5 minutes. Both parts are padded to two digits and joined
            // by the separator, then a space and the suffix follow: "02:05 hrs". With an empty
            // suffix, 630 gives "10:30 " with a trailing space.
            Assert.Equal("02:05 hrs", clsComun.MinutosAHoras(125, ":", "hrs"));
            Assert.Equal("10:30 ", clsComun.MinutosAHoras(630, ":", ""));
        }

        [Fact]
        public void Parameters_AreWrittenToAndReadFromTheStore()
        {
            // Setting these properties writes to the store, so idUpdate 42 is stored as the text
            // "42". Reading NombreFalsoMaquina after UpdateQuery gives the stored value "09", not
            // the "08" set here.
            clsComun.idUpdate = 42;
            clsComun.NombreFalsoMaquina = "08";
            ParametricaTableAdapter PARAMETRICA = new ParametricaTableAdapter();
            Assert.Equal("42", PARAMETRICA.GetData("idUpdate")[0]["Valor"]);

            PARAMETRICA.UpdateQuery("09", "NombreFalsoMaquina");
            Assert.Equal("09", clsComun.NombreFalsoMaquina);
        }
    }
}
