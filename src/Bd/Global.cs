/*
 * Wraps the standalone database function GAUNITIP_C_CONVER_GAART, which takes an article, date,
 * origin and destination units, lot, quantity and decimals and returns a nullable decimal. Null
 * date and numeric arguments are sent as DBNull. The result comes back through Funcion's output
 * parameter.
 */
using System;
using System.Data;

namespace Dalrazo.Bd
{
/// <remarks>
/// Funciones de la base de datos que no están en un paquete.
/// </remarks>
public static class Global
{
    #region Métodos de funciones y procedimientos públicos
    public static Decimal? GAUNITIP_C_CONVER_GAART(
        IDbTransaction p_transaccion,
        String p_empgrupo_cod,
        String p_gaart_cod,
        DateTime? p_fecha,
        String p_gaunitip_ori,
        String p_lote,
        String p_gaunitip_des,
        Decimal? p_cantidad,
        Decimal? p_decimales
    )
    {
        IDbConnection cnn = p_transaccion.Connection;
        __GAUNITIP_C_CONVER_GAART metodo;

        try
        {
            metodo = Funcion.Crear<__GAUNITIP_C_CONVER_GAART>(cnn, null);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "GAUNITIP_C_CONVER_GAART");
        }
        try
        {
            // A database null result becomes null here, because Funcion.Valor maps DBNull to null
            // before converting to Decimal.
            return metodo(p_transaccion, p_empgrupo_cod, p_gaart_cod, p_fecha, p_gaunitip_ori, p_lote, p_gaunitip_des, p_cantidad, p_decimales);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "GAUNITIP_C_CONVER_GAART");
        }
    }

    /// <summary>
    /// p_fecha, p_cantidad and p_decimales have no VARCHAR2 attribute, so the provider infers their
    /// types from the values.
    /// </summary>
    [NombreAttribute("GAUNITIP_C_CONVER_GAART")]
    public delegate Decimal? __GAUNITIP_C_CONVER_GAART(
        IDbTransaction p_transaccion,
        [VARCHAR2Attribute(10)]
        String p_empgrupo_cod,
        [VARCHAR2Attribute(30)]
        String p_gaart_cod,
        DateTime? p_fecha,
        [VARCHAR2Attribute(10)]
        String p_gaunitip_ori,
        [VARCHAR2Attribute(30)]
        String p_lote,
        [VARCHAR2Attribute(10)]
        String p_gaunitip_des,
        Decimal? p_cantidad,
        Decimal? p_decimales
        );
    #endregion Métodos de funciones y procedimientos públicos
}
}
