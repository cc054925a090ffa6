using System;

namespace Dalrazo.Bd.ConversionUnidades
{
    /// <summary>
    /// Convierte cantidades de un artículo entre su unidad de origen y la unidad visual.
    /// </summary>
    public interface IConversorUnidadesArticulo
    {
        Decimal? ConvertirVisual(Decimal? p_cantidadVisual);
        Decimal? ConvertirAVisual(Decimal? p_cantidad);
    }
}
