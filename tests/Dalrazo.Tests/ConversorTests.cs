/*
 * Tests Conversor against seeded data, inside the transaction that BaseDatos rolls back.
 * Converters are built per article, from a unit code or a TipoUnidadArticulo, and per group with
 * the article given on each call. They turn quantities into the visual unit and back using the
 * article's factors for ACEITE5L and AGUA.
 */
using System;
using Dalrazo.Bd.ConversionUnidades;
using Dalrazo.Datos;
using Xunit;

namespace Dalrazo.Tests
{
    public class ConversorTests : BaseDatos
    {
        [Fact]
        public void ConversorArticulo_DesdeCodigoDeUnidad_ConvierteAVisualYVuelve()
        {
            var conversor = Conversor.Obtener(transaccion, "01", "ACEITE5L", "UN", "PRESEN");

            // From UN to PRESEN, 8 shows as 2 and 2 converts back to 8, so the factor here is 4.
            Assert.Equal(2m, conversor.ConvertirAVisual(8m));
            Assert.Equal(8m, conversor.ConvertirVisual(2m));
        }

        [Fact]
        public void ConversorArticulo_DesdeTipoDeUnidad_ConvierteOLaDejaIgual()
        {
            var segunda = Conversor.Obtener(transaccion, "01", "ACEITE5L", TipoUnidadArticulo.SegundaUnidad, "UNI1");
            var primera = Conversor.Obtener(transaccion, "01", "ACEITE5L", TipoUnidadArticulo.PrimeraUnidad, "UNI1");

            // SegundaUnidad goes the other way: 2 shows as 8. With PrimeraUnidad, 7 stays 7.
            Assert.Equal(8m, segunda.ConvertirAVisual(2m));
            Assert.Equal(2m, segunda.ConvertirVisual(8m));
            Assert.Equal(7m, primera.ConvertirAVisual(7m));
        }

        [Fact]
        public void ConversorGrupo_PorCodigoYPorTipo_UsaLosFactoresDelArticulo()
        {
            var presen = Conversor.Obtener(transaccion, "01", "PRESEN");
            var uni1 = Conversor.Obtener(transaccion, "01", "UNI1");

            // The group converter gets 2 CAJ as 40 both by unit code and by PrimeraUnidad.
            // Converting 40 back by PrimeraUnidad gives 8, not 2.
            Assert.Equal(40m, presen.ConvertirAVisual("ACEITE5L", "CAJ", 2m));
            Assert.Equal(2m, presen.ConvertirVisual("ACEITE5L", "CAJ", 40m));
            Assert.Equal(40m, presen.ConvertirAVisual("ACEITE5L", TipoUnidadArticulo.PrimeraUnidad, 2m));
            Assert.Equal(8m, presen.ConvertirVisual("ACEITE5L", TipoUnidadArticulo.PrimeraUnidad, 40m));
            Assert.Equal(2m, uni1.ConvertirAVisual("AGUA", "BOT", 12m));
            // An empty unit code leaves 5 unchanged.
            Assert.Equal(5m, uni1.ConvertirAVisual("AGUA", "", 5m));
        }

        [Fact]
        public void Obtener_RechazaAjusteYCodigosNulos()
        {
            // A null transaction gives ArgumentException for both overloads. Null group or article
            // codes give ArgumentNullException.
            Assert.Throws<ArgumentException>(() => Conversor.Obtener(null, "01", "ACEITE5L", "UN", "KG"));
            Assert.Throws<ArgumentException>(() => Conversor.Obtener(null, "01", "KG"));
            Assert.Throws<ArgumentNullException>(() => Conversor.Obtener(transaccion, null, "ACEITE5L", TipoUnidadArticulo.PrimeraUnidad, "UNI1"));
            Assert.Throws<ArgumentNullException>(() => Conversor.Obtener(transaccion, "01", null, "UN", "UNI1"));
        }
    }
}
