using System;
using Dalrazo.Datos;

namespace Dalrazo.Bd.ConversionUnidades
{
    /// <summary>
    /// Convierte cantidades de cualquier artículo del grupo entre sus unidades y la unidad visual.
    /// </summary>
    public interface IConversorUnidades
    {
        Decimal? ConvertirVisual(String p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, Decimal? p_cantidadVisual);
        Decimal? ConvertirAVisual(String p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, Decimal? p_cantidad);
        Decimal? ConvertirVisual(String p_gaart_cod, String p_gaunitip_cod, Decimal? p_cantidadVisual);
        Decimal? ConvertirAVisual(String p_gaart_cod, String p_gaunitip_cod, Decimal? p_cantidad);
    }
}
