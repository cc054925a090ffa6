/*
 * Wraps two GGAUTDOC_PKG database functions that return a string for a group, company, document,
 * type and option. DAME_PLANTILLA takes an extra one-character p_tip_vc. Both wrappers follow the
 * same pattern: compile the delegate through Funcion, call it in the caller's transaction, and
 * rethrow any error as DalrazoException named after the function.
 */
using System;
using System.Data;

namespace Dalrazo.Bd
{
public static class Ggautdoc_pkg
{
    #region Métodos de funciones y procedimientos públicos
    public static String PLANTILLA(
        IDbTransaction p_transaccion,
        String p_empgrupo_cod,
        String p_emp_cod,
        String p_documento,
        String p_tipo,
        String p_opcion
    )
    {
        IDbConnection cnn = p_transaccion.Connection;
        __PLANTILLA metodo;

        try
        {
            metodo = Funcion.Crear<__PLANTILLA>(cnn, null);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "GGAUTDOC_PKG.PLANTILLA");
        }
        try
        {
            // The function result comes back through Funcion's output parameter, so a database
            // null reaches the caller as null.
            return metodo(p_transaccion, p_empgrupo_cod, p_emp_cod, p_documento, p_tipo, p_opcion);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "GGAUTDOC_PKG.PLANTILLA");
        }
    }

    public static String DAME_PLANTILLA(
        IDbTransaction p_transaccion,
        String p_empgrupo_cod,
        String p_emp_cod,
        String p_documento,
        String p_tipo,
        String p_opcion,
        String p_tip_vc
    )
    {
        IDbConnection cnn = p_transaccion.Connection;
        __DAME_PLANTILLA metodo;

        try
        {
            metodo = Funcion.Crear<__DAME_PLANTILLA>(cnn, null);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "GGAUTDOC_PKG.DAME_PLANTILLA");
        }
        try
        {
            // Arguments go in declaration order, and their names must match the database
            // function's parameters.
            return metodo(p_transaccion, p_empgrupo_cod, p_emp_cod, p_documento, p_tipo, p_opcion, p_tip_vc);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "GGAUTDOC_PKG.DAME_PLANTILLA");
        }
    }

    /// <summary>
    /// The [return: VARCHAR2(4000)] attribute becomes the size of the result's output parameter.
    /// </summary>
    [NombreAttribute("GGAUTDOC_PKG.PLANTILLA")]
    [return:VARCHAR2Attribute(4000)]
    public delegate String __PLANTILLA(
        IDbTransaction p_transaccion,
        [VARCHAR2Attribute(10)]
        String p_empgrupo_cod,
        [VARCHAR2Attribute(10)]
        String p_emp_cod,
        [VARCHAR2Attribute(30)]
        String p_documento,
        [VARCHAR2Attribute(10)]
        String p_tipo,
        [VARCHAR2Attribute(30)]
        String p_opcion
        );

    /// <summary>
    /// Same signature as __PLANTILLA plus p_tip_vc, which is limited to one character.
    /// </summary>
    [NombreAttribute("GGAUTDOC_PKG.DAME_PLANTILLA")]
    [return:VARCHAR2Attribute(4000)]
    public delegate String __DAME_PLANTILLA(
        IDbTransaction p_transaccion,
        [VARCHAR2Attribute(10)]
        String p_empgrupo_cod,
        [VARCHAR2Attribute(10)]
        String p_emp_cod,
        [VARCHAR2Attribute(30)]
        String p_documento,
        [VARCHAR2Attribute(10)]
        String p_tipo,
        [VARCHAR2Attribute(30)]
        String p_opcion,
        [VARCHAR2Attribute(1)]
        String p_tip_vc
        );
    #endregion Métodos de funciones y procedimientos públicos
}
}
