/*
 * Selects an article's first or second unit, with default values 0 and 1.
 */
namespace Dalrazo.Datos
{
    public enum TipoUnidadArticulo
    {
        PrimeraUnidad,
        SegundaUnidad
    }
}
