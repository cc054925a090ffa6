/*
 * Exposes the database function GGMENVIO_PKG.DESCRIP as a static C# method that returns a String.
 * Funcion.Crear builds a delegate of the attributed type below on the transaction's connection,
 * and that delegate is then invoked with the transaction and the code.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using Dalrazo.Bd;

namespace Dalrazo.Sga.DescargaPallet.Bd
{
    /// <remarks>
    /// from package Package
    /// </remarks>
    
public static class Ggmenvio_pkg
{
    #region Métodos de funciones y procedimientos públicos
    /// <remarks>
    /// from PackageMemberProcedure Function 'DESCRIP'
    /// </remarks>
    public static String DESCRIP(
        IDbTransaction p_transaccion,
         String p_ggmenvio_cod
    )
    {
        // The connection is read outside both try blocks, so a null transaction fails here without
        // being wrapped in DalrazoException.
        IDbConnection cnn = p_transaccion.Connection;
        __DESCRIP metodo;
        
        try
        {
            metodo = Funcion.Crear<__DESCRIP>(cnn, null);
        }
        catch(Exception ex)
        {
            // Setup and execution failures both surface as DalrazoException naming
            // GGMENVIO_PKG.DESCRIP, keeping only the inner message.
            throw new DalrazoException(ex.Message, "GGMENVIO_PKG.DESCRIP");
        }
        try
        {
            return metodo(p_transaccion,p_ggmenvio_cod);
        }
        catch(Exception ex)
        {
            throw new DalrazoException(ex.Message, "GGMENVIO_PKG.DESCRIP");
        }
    }
    
    /// <summary>
    /// These attributes describe the database side: the function's name, a VARCHAR2 result of
    /// length 4000 and a VARCHAR2 code parameter of length 4.
    /// </summary>
    [NombreAttribute("GGMENVIO_PKG.DESCRIP")]
    [return:VARCHAR2Attribute(4000)]
    public delegate String __DESCRIP(
        IDbTransaction p_transaccion,
        [VARCHAR2Attribute(4)]
        String p_ggmenvio_cod
        );
    #endregion Métodos de funciones y procedimientos públicos

}
}
