/*
 * Runs KGnNivel end to end over net.tcp against the AppServer service hosted in this process, with
 * a new host and a logged-in client for each test. The constructor picks a free port, opens the
 * host and logs in as ana. Dispose releases the client and aborts the host, so no session outlives
 * its test. Most tests check that a call reaches the server and comes back with the values the
 * service derives from its input, and that failures surface as COMException. The last test
 * replaces the host partway through to see how each kind of call copes with a dropped session.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using AppServer;
using KGnNivelBD;
using Xunit;

namespace KGnNivelBD.Tests
{
    /// <summary>
    /// Each test hosts the stand-in application server in-process on a free loopback port and uses
    /// KGnNivel as a desktop client does: Set_Appserver, ProgramLogin, then the other members.
    /// </summary>
    public class KGnNivelTests : IDisposable
    {
        const string SessionExpired = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        readonly int port;
        /// <summary>
        /// Not readonly because the dropped-connection test swaps in a new host, which Dispose then
        /// aborts.
        /// </summary>
        ServiceHost host;
        readonly KGnNivel nivel;
        object ownerData = "";

        public KGnNivelTests()
        {
            // Binding to port 0 lets the system pick a free loopback port; the listener is stopped
            // at once so the service host can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = KGnNivelService.Open(port);
            nivel = Connect("ana");
        }

        KGnNivel Connect(string user)
        {
            KGnNivel client = new KGnNivel();
            client.Set_Appserver("localhost", port.ToString());
            object dataOut;
            string error;
            // A null user skips the login so a test can use a session that has not logged in; any
            // other user must get code 0.
            if (user != null) Assert.Equal(0, client.ProgramLogin(new object[] { user }, out dataOut, out error));
            return client;
        }

        public void Dispose()
        {
            nivel.Dispose();
            // Abort ends the host at once without waiting on client sessions that are still open.
            host.Abort();
        }

        static string ConsoleOf(Action action)
        {
            // The service runs in this process, so its Console.WriteLine output lands in the
            // swapped writer; the finally block restores the console even when the action throws.
            TextWriter console = Console.Out;
            StringWriter written = new StringWriter();
            Console.SetOut(written);
            try { action(); }
            finally { Console.SetOut(console); }
            return written.ToString();
        }

        [Fact]
        public void CallBeforeSetAppserverIsReportedAsCOMException()
        {
            // No Set_Appserver call has been made, and the test expects the failure as a
            // COMException.
            Assert.Throws<COMException>(() => new KGnNivel().BuscarFechaServidor());
        }

        [Fact]
        public void ProgramLoginAnswersFromTheInputAndRefusesAnEmptyUser()
        {
            KGnNivel client = Connect(null);
            object dataOut;
            string error;
            Assert.Equal(0, client.ProgramLogin(new object[] { "luis" }, out dataOut, out error));
            Assert.Equal("Bienvenido luis", ((object[])dataOut)[0]);
            // An empty user is refused with code 1 and a message in error.
            Assert.Equal(1, client.ProgramLogin(new object[] { "" }, out dataOut, out error));
            Assert.NotEmpty(error);
            client.Dispose();
        }

        [Fact]
        public void Generic()
        {
            object dataOut;
            // The service echoes the array and returns its length, 2.
            Assert.Equal(2, nivel.Generic(new object[] { "a", 7 }, out dataOut));
            Assert.Equal(new object[] { "a", 7 }, (object[])dataOut);
        }

        [Fact]
        public void BuscarFechaServidor()
        {
            // Client and server share one clock here, so a minute either way is ample.
            Assert.InRange(nivel.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasAndAsignaEmpresaReachTheServer()
        {
            Assert.Contains("ActualizarSalidas P01", ConsoleOf(() => nivel.ActualizarSalidas("P01")));
            // The service joins 3 and Norte with a comma and space, giving 3, Norte.
            Assert.Contains("AsignaEmpresa 3, Norte", ConsoleOf(() => nivel.AsignaEmpresa(new object[] { 3, "Norte" })));
        }

        [Fact]
        public void BuscarPathProgramaArreglo()
        {
            object dataOut;
            nivel.BuscarPathProgramaArreglo(new object[] { "NOM01" }, "-x", "A", "ana", out dataOut);
            // The service builds user type, user code and program joined by slashes, then a space
            // and the parameters: A/ana/NOM01 -x.
            Assert.Equal(new object[] { "A/ana/NOM01 -x" }, (object[])dataOut);
        }

        [Fact]
        public void GenerarRMT()
        {
            Assert.Equal(3, nivel.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void EjecutarSQL()
        {
            object dataOut;
            string error;
            Assert.Equal(1, nivel.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "select 1" }, (object[])dataOut);
        }

        [Fact]
        public void AS_GetRecordsAndAS_GetProviderNamesSeeWhatAS_ApplyUpdatesKept()
        {
            int errorCount, recsOut;
            // The service returns null here; the test expects KGnNivel to hand that on as
            // DBNull.Value.
            Assert.Equal(DBNull.Value, nivel.AS_ApplyUpdates("Cargos", new byte[] { 9, 8 }, 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);

            object param = 5;
            // Params goes in as 5 and is expected back as an empty string, while the bytes kept
            // under Cargos come back with one record counted.
            Assert.Equal(new byte[] { 9, 8 }, nivel.AS_GetRecords("Cargos", -1, out recsOut, 0, null, ref param, ref ownerData));
            Assert.Equal(1, recsOut);
            Assert.Equal("", param);
            // The kept providers are static on the service, so other names may appear too; only
            // Cargos is checked.
            Assert.Contains("Cargos", (string)nivel.AS_GetProviderNames());
        }

        [Fact]
        public void AS_DataRequestAS_GetParamsAS_RowRequestAndAS_Execute()
        {
            // The service joins whatever array it receives, so Cargos: with nothing after it means
            // DBNull.Value arrived as an empty array.
            Assert.Equal("Cargos: ", nivel.AS_DataRequest("Cargos", DBNull.Value));
            ownerData = "o";
            Assert.Equal("Cargos o", nivel.AS_GetParams("Cargos", ref ownerData));
            Assert.Equal("fila", nivel.AS_RowRequest("Cargos", "fila", 2, ref ownerData));
            // AS_RowRequest writes RequestType into OwnerData, and the ref carries it back to this
            // field.
            Assert.Equal(2, ownerData);
            object param = "p";
            nivel.AS_Execute("Cargos", "borrar", ref param, ref ownerData);
            Assert.Equal("Cargos: borrar p", ownerData);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            // Disposing a client that never had Set_Appserver is expected not to throw.
            new KGnNivel().Dispose();
            nivel.Dispose();
            Assert.Throws<COMException>(() => nivel.GenerarRMT(new object[0]));
        }

        [Fact]
        public void ACallOnASessionThatHasNotLoggedInReportsTheFaultText()
        {
            KGnNivel client = Connect(null);
            COMException e = Assert.Throws<COMException>(() => client.GenerarRMT(new object[0]));
            // The fault text from the service's login check is expected as the COMException
            // message.
            Assert.Equal("La sesion no ha ingresado (ProgramLogin)", e.Message);
            client.Dispose();
        }

        [Fact]
        public void AfterADroppedConnectionEjecutarSQLLogsInAgainWhileGenericAndProgramLoginReportIt()
        {
            KGnNivel other = Connect("luis");
            KGnNivel third = Connect("eva");
            // The private com field is read by reflection so the test can later check that the old
            // channel ended Closed.
            IClientChannel dropped = (IClientChannel)typeof(KGnNivel).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(nivel);
            // Aborting drops every session, and the new host on the same port has no logged-in
            // sessions, though the kept data is static and stays.
            host.Abort();
            host = KGnNivelService.Open(port);

            object dataOut;
            string error;
            // EjecutarSQL is expected to succeed on the new host, which needs KGnNivel to have
            // logged in again on a new session.
            Assert.Equal(1, nivel.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(CommunicationState.Closed, dropped.State);
            // Generic is expected not to recover but to report the expired session as a
            // COMException.
            COMException e = Assert.Throws<COMException>(() => other.Generic(new object[0], out dataOut));
            Assert.Contains(SessionExpired, e.Message);
            // ProgramLogin on the dropped session is expected to return 0 with dataOut 0 and an
            // error message instead of logging in.
            Assert.Equal(0, third.ProgramLogin(new object[] { "eva" }, out dataOut, out error));
            Assert.Equal(0, dataOut);
            Assert.NotEmpty(error);
        }
    }
}
