using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KEd3itemBD.Tests
{
    public class KEd3itemTests : IClassFixture<Server>
    {
        readonly Server server;

        public KEd3itemTests(Server server)
        {
            this.server = server;
        }

        [Fact]
        public void ProgramLogin()
        {
            // No login here, since ProgramLogin itself needs no session.
            KEd3item kactus = server.Connect(null);
            Assert.Equal(0, kactus.ProgramLogin(new object[] { "ana", "clave" }, out object data, out string error));
            Assert.Equal(new object[] { "ana", "clave" }, data);
            Assert.Equal("", error);
            Assert.Equal(1, kactus.ProgramLogin(new object[] { "" }, out _, out error));
            Assert.Equal("Usuario requerido", error);
        }

        [Fact]
        public void ProviderData()
        {
            KEd3item kactus = server.Connect("ana");
            object owner = null;
            Assert.Equal(DBNull.Value, kactus.AS_ApplyUpdates("nomina", new object[] { "fila", 7 }, 0, out int errors, ref owner));
            Assert.Equal(0, errors);
            object parameters = DBNull.Value;
            Assert.Equal(new object[] { "fila", 7 }, kactus.AS_GetRecords("nomina", -1, out int records, 0, null, ref parameters, ref owner));
            Assert.Equal(1, records);
            Assert.Equal("", parameters);
            Assert.Contains("nomina", ((string)kactus.AS_GetProviderNames()).Split(','));
            Assert.Equal(new object[] { "nomina" }, kactus.AS_GetParams("nomina", ref owner));
            Assert.Equal("fila", kactus.AS_RowRequest("nomina", "fila", 0, ref owner));
            Assert.Equal(new object[] { "" }, kactus.AS_DataRequest("nomina", DBNull.Value));
            kactus.AS_Execute("nomina", "DELETE FROM nomina", ref parameters, ref owner);
            Assert.Equal("DELETE FROM nomina", parameters);
        }

        [Fact]
        public void Generic()
        {
            // Generic returns the received array's length: DBNull.Value arrives as one element, so
            // 1.
            Assert.Equal(1, server.Connect("ana").Generic(DBNull.Value, out object data));
            Assert.Equal(new object[] { "" }, data);
        }

        [Fact]
        public void BuscarFechaServidor()
        {
            // A one-minute window either side tolerates call latency; no login is needed for this
            // call.
            Assert.InRange(server.Connect(null).BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ProgramServices()
        {
            KEd3item kactus = server.Connect("ana");
            kactus.ActualizarSalidas("KED3ITEM");
            kactus.BuscarPathProgramaArreglo(new object[] { "KED3ITEM", "KNMREP" }, "", "U", "ana", out object paths);
            Assert.Equal(new object[] { "KED3ITEM", "KNMREP" }, paths);
            // Two elements sent, so GenerarRMT returns 2.
            Assert.Equal(2, kactus.GenerarRMT(new object[] { "rmt", 3 }));
            kactus.AsignaEmpresa(new object[] { "420" });
            Assert.Equal("Empresa requerida", Assert.Throws<COMException>(() => kactus.AsignaEmpresa(new object[] { "" })).Message);
        }

        [Fact]
        public void EjecutarSQL()
        {
            Assert.Equal(0, server.Connect("ana").EjecutarSQL(new object[] { "SELECT 1" }, out object data, out string error));
            Assert.Equal(new object[] { "SELECT 1" }, data);
            Assert.Equal("", error);
        }

        [Fact]
        public void NoCallAfterDispose()
        {
            KEd3item kactus = server.Connect("ana");
            kactus.Dispose();
            Assert.Throws<COMException>(() => kactus.Generic(new object[] { "x" }, out _));
        }

        [Fact]
        public void ServerFaultsReachTheCallerAsCOMException()
        {
            Assert.Equal("Sesion no iniciada", Assert.Throws<COMException>(() => server.Connect(null).Generic(DBNull.Value, out _)).Message);
            Assert.Equal("Programa requerido", Assert.Throws<COMException>(() => server.Connect("ana").ActualizarSalidas("")).Message);
        }

        [Fact]
        public void ConnectsAndLogsInAgainWhenTheServerDroppedTheSession()
        {
            // A separate Server, because this test kills and restarts the process; Port is fixed
            // per Server instance, so the restart listens at the same address.
            using (Server own = new Server())
            {
                KEd3item kactus = own.Connect("ana");
                object owner = null;
                // The restarted process has no user, so the earlier session is gone.
                own.Dispose();
                own.Start();
                // Changes that the server may have made already are not sent twice: the caller is told instead.
                Assert.Throws<COMException>(() => kactus.AS_ApplyUpdates("nomina", new object[] { "fila" }, 0, out _, ref owner));
                own.Dispose();
                own.Start();
                Assert.Throws<COMException>(() => kactus.EjecutarSQL(new object[] { "SELECT 1" }, out _, out _));
                Assert.Equal(0, kactus.EjecutarSQL(new object[] { "SELECT 1" }, out object data, out _));
                Assert.Equal(new object[] { "SELECT 1" }, data);
            }
        }

        [Fact]
        public void NothingListening()
        {
            // Nothing listens on this port once FreePort has released it.
            string port = Server.FreePort();
            KEd3item kactus = new KEd3item();
            kactus.Set_Appserver("localhost", port);
            // ProgramLogin still returns 0 here; the failure is reported only through the error
            // text, which names host and port.
            Assert.Equal(0, kactus.ProgramLogin(new object[] { "ana" }, out _, out string error));
            Assert.Contains("localhost:" + port, error);
            Assert.EndsWith("ingrese nuevamente", Assert.Throws<COMException>(() => kactus.Generic(DBNull.Value, out _)).Message);
        }
    }
}
