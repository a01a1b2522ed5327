using System.Runtime.InteropServices;
using KGnNivelBD;
using Xunit;

namespace KGnNivelBD.Tests
{
    public class KGnNivelTests
    {
        [Fact]
        public void CallBeforeSetAppserverIsReportedAsCOMException()
        {
            Assert.Throws<COMException>(() => new KGnNivel().BuscarFechaServidor());
        }
    }
}
