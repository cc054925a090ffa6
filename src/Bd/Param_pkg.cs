/*
 * Wraps PARAM_PKG.DAME_PARAM, which reads one named parameter as a string of up to 4000 characters
 * inside the caller's transaction. Failures become DalrazoException with Origen set to the
 * function name.
 */
using System;
using System.Data;

namespace Dalrazo.Bd
{
public static class Param_pkg
{
    #region Métodos de funciones y procedimientos públicos
    /// <remarks>
    /// Devuelve null si el parámetro no tiene valor.
    /// </remarks>
    public static String DAME_PARAM(
        IDbTransaction p_transaccion,
        String p_param_cod
    )
    {
        IDbConnection cnn = p_transaccion.Connection;
        __DAME_PARAM metodo;

        try
        {
            metodo = Funcion.Crear<__DAME_PARAM>(cnn, null);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "PARAM_PKG.DAME_PARAM");
        }
        try
        {
            // Funcion maps a DBNull result to null, so callers must handle null.
            return metodo(p_transaccion, p_param_cod);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "PARAM_PKG.DAME_PARAM");
        }
    }

    [NombreAttribute("PARAM_PKG.DAME_PARAM")]
    [return:VARCHAR2Attribute(4000)]
    public delegate String __DAME_PARAM(
        IDbTransaction p_transaccion,
        [VARCHAR2Attribute(50)]
        String p_param_cod
        );
    #endregion Métodos de funciones y procedimientos públicos
}
}
