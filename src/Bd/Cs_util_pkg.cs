/*
 * Wraps CS_UTIL_PKG.LLAMADA_URL, which makes the database request a URL and return the response
 * body and content type. ControladorImpresion11g uses it to reach the report servlet through the
 * database connection. Errors from building or running the call surface as DalrazoException.
 */
using System;
using System.Data;

namespace Dalrazo.Bd
{
public static class Cs_util_pkg
{
    #region Métodos de funciones y procedimientos públicos
    /// <remarks>
    /// La base de datos pide http://p_servidor:p_puerto p_uri (con p_datos como cuerpo, si los hay) y
    /// devuelve el cuerpo y el tipo de la respuesta.
    /// </remarks>
    public static void LLAMADA_URL(
        IDbTransaction p_transaccion,
        String p_servidor,
        Int32 p_puerto,
        String p_uri,
        String p_datos,
        out String p_contenido,
        out String p_tipo
    )
    {
        IDbConnection cnn = p_transaccion.Connection;
        __LLAMADA_URL metodo;

        try
        {
            metodo = Funcion.Crear<__LLAMADA_URL>(cnn, null);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "CS_UTIL_PKG.LLAMADA_URL");
        }
        try
        {
            metodo(p_transaccion, p_servidor, p_puerto, p_uri, p_datos, out p_contenido, out p_tipo);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "CS_UTIL_PKG.LLAMADA_URL");
        }
    }

    /// <summary>
    /// p_datos and p_contenido have no VARCHAR2 attribute, so Funcion leaves their type and size to
    /// the provider. A null p_datos is sent as DBNull, which means no request body.
    /// </summary>
    [NombreAttribute("CS_UTIL_PKG.LLAMADA_URL")]
    public delegate void __LLAMADA_URL(
        IDbTransaction p_transaccion,
        [VARCHAR2Attribute(255)]
        String p_servidor,
        Int32 p_puerto,
        [VARCHAR2Attribute(32767)]
        String p_uri,
        String p_datos,
        out String p_contenido,
        [VARCHAR2Attribute(255)]
        out String p_tipo
        );
    #endregion Métodos de funciones y procedimientos públicos
}
}
