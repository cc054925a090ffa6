/*
 * Tests Ggmenvio_pkg.DESCRIP in the rolled-back transaction. The code AGE returns its description
 * from the database, and an unknown code raises DalrazoException whose Origen names the package
 * member.
 */
using Dalrazo.Bd;
using Dalrazo.Sga.DescargaPallet.Bd;
using Xunit;

namespace Dalrazo.Tests
{
    public class Ggmenvio_pkgTests : BaseDatos
    {
        [Fact]
        public void DESCRIP_DevuelveLaDescripcionDeLaBaseDeDatos()
        {
            Assert.Equal("Agencia de transporte", Ggmenvio_pkg.DESCRIP(transaccion, "AGE"));
        }

        [Fact]
        public void DESCRIP_ErrorDeLaBaseDeDatosNombraElMiembro()
        {
            var error = Assert.Throws<DalrazoException>(() => Ggmenvio_pkg.DESCRIP(transaccion, "XXXX"));
            Assert.Equal("GGMENVIO_PKG.DESCRIP", error.Origen);
        }
    }
}
