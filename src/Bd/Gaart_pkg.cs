/*
 * Wraps GAART_PKG.DAME_UNIDADES_ARTICULO and returns an article's uni1 and presen unit codes
 * through out parameters. Funcion compiles the delegate on each call, and any failure is rethrown
 * as DalrazoException with only the original message.
 */
using System;
using System.Data;

namespace Dalrazo.Bd
{
public static class Gaart_pkg
{
    #region Métodos de funciones y procedimientos públicos
    public static void DAME_UNIDADES_ARTICULO(
        IDbTransaction p_transaccion,
        String p_empgrupo_cod,
        String p_gaart_cod,
        out String p_gaunitip_uni1,
        out String p_gaunitip_presen
    )
    {
        IDbConnection cnn = p_transaccion.Connection;
        __DAME_UNIDADES_ARTICULO metodo;

        try
        {
            // Passing null lets Funcion read the database name from the delegate's Nombre
            // attribute.
            metodo = Funcion.Crear<__DAME_UNIDADES_ARTICULO>(cnn, null);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "GAART_PKG.DAME_UNIDADES_ARTICULO");
        }
        try
        {
            metodo(p_transaccion, p_empgrupo_cod, p_gaart_cod, out p_gaunitip_uni1, out p_gaunitip_presen);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "GAART_PKG.DAME_UNIDADES_ARTICULO");
        }
    }

    /// <summary>
    /// Parameter names must match the procedure's, and both outputs are sized to 10 characters.
    /// </summary>
    [NombreAttribute("GAART_PKG.DAME_UNIDADES_ARTICULO")]
    public delegate void __DAME_UNIDADES_ARTICULO(
        IDbTransaction p_transaccion,
        [VARCHAR2Attribute(10)]
        String p_empgrupo_cod,
        [VARCHAR2Attribute(30)]
        String p_gaart_cod,
        [VARCHAR2Attribute(10)]
        out String p_gaunitip_uni1,
        [VARCHAR2Attribute(10)]
        out String p_gaunitip_presen
        );
    #endregion Métodos de funciones y procedimientos públicos
}
}
