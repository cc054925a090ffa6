/*
 * Calls the database procedure CS_ACCSPY_PKG.DAME_ARTICULO_PRESEN inside the caller's transaction
 * and returns six unit codes for one article through out parameters. Each call builds a typed
 * delegate with Funcion.Crear and then invokes it. A failure in either step is rethrown as
 * DalrazoException, which keeps only the original message and sets Origen to the procedure name.
 */
using System;
using System.Data;

namespace Dalrazo.Bd
{
public static class Cs_accspy_pkg
{
    #region Métodos de funciones y procedimientos públicos
    public static void DAME_ARTICULO_PRESEN(
        IDbTransaction p_transaccion,
        String p_empgrupo_cod,
        String p_gaart_cod,
        out String p_gaunitip_uni1,
        out String p_gaunitip_umedi1,
        out String p_gaunitip_umedi2,
        out String p_gaunitip_presen,
        out String p_gaunitip_presen2,
        out String p_gaunitip_uni2
    )
    {
        IDbConnection cnn = p_transaccion.Connection;
        __DAME_ARTICULO_PRESEN metodo;

        try
        {
            // Passing null makes Funcion take the database name from the Nombre attribute on the
            // delegate below.
            metodo = Funcion.Crear<__DAME_ARTICULO_PRESEN>(cnn, null);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "CS_ACCSPY_PKG.DAME_ARTICULO_PRESEN");
        }
        try
        {
            metodo(p_transaccion, p_empgrupo_cod, p_gaart_cod, out p_gaunitip_uni1, out p_gaunitip_umedi1, out p_gaunitip_umedi2, out p_gaunitip_presen, out p_gaunitip_presen2, out p_gaunitip_uni2);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "CS_ACCSPY_PKG.DAME_ARTICULO_PRESEN");
        }
    }

    /// <summary>
    /// Parameter names and order must match the procedure's, because Funcion binds parameters by
    /// these names. Each VARCHAR2 size of 10 becomes the provider size of that output parameter.
    /// </summary>
    [NombreAttribute("CS_ACCSPY_PKG.DAME_ARTICULO_PRESEN")]
    public delegate void __DAME_ARTICULO_PRESEN(
        IDbTransaction p_transaccion,
        [VARCHAR2Attribute(10)]
        String p_empgrupo_cod,
        [VARCHAR2Attribute(30)]
        String p_gaart_cod,
        [VARCHAR2Attribute(10)]
        out String p_gaunitip_uni1,
        [VARCHAR2Attribute(10)]
        out String p_gaunitip_umedi1,
        [VARCHAR2Attribute(10)]
        out String p_gaunitip_umedi2,
        [VARCHAR2Attribute(10)]
        out String p_gaunitip_presen,
        [VARCHAR2Attribute(10)]
        out String p_gaunitip_presen2,
        [VARCHAR2Attribute(10)]
        out String p_gaunitip_uni2
        );
    #endregion Métodos de funciones y procedimientos públicos
}
}
