/*
 * Turns a delegate type into a compiled call to a database stored procedure or function. Crear
 * reads the delegate's Invoke signature and builds an expression tree. The tree packs every
 * argument after the transaction into an object array, calls Ejecutar, copies the output slots
 * back into the out arguments and converts the result. Ejecutar binds one parameter per delegate
 * parameter by name, adds an output parameter for any return value, and reads the outputs back
 * through Valor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Dalrazo.Bd
{
    /// <summary>
    /// Construye la llamada a un procedimiento o función de la base de datos a partir de la firma
    /// de un delegado: el primer parámetro es la transacción, los parámetros out son parámetros de
    /// salida y el resultado, si lo hay, vuelve en el parámetro de salida RESULTADO.
    /// </summary>
    public static class Funcion
    {
        /// <summary>
        /// Ejecutar both adds the return value and reads it back under this one name.
        /// </summary>
        private const String RESULTADO = "p_resultado";

        #region Métodos públicos

        /// <param name="p_nombre">Nombre del miembro en la base de datos; si es null, el del atributo Nombre de T.</param>
        public static T Crear<T>(IDbConnection p_conexion, String p_nombre) where T : Delegate
        {
            var firma = typeof(T).GetMethod("Invoke");
            var nombre = p_nombre ?? typeof(T).GetCustomAttribute<NombreAttribute>().Nombre;
            // There is one expression parameter per Invoke parameter, by-ref types included, so
            // the lambda matches T exactly. argumentos[0] becomes Ejecutar's transaction argument.
            var argumentos = firma.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            var valores = Expression.Variable(typeof(Object[]), "valores");
            var resultado = Expression.Variable(typeof(Object), "resultado");
            // valores gets one slot per parameter after the transaction: inputs are boxed and out
            // parameters start as null. For __DAME_UNIDADES_ARTICULO that array is [grupo,
            // artículo, null, null].
            var cuerpo = new List<Expression>
            {
                Expression.Assign(valores, Expression.NewArrayInit(typeof(Object),
                    argumentos.Skip(1).Select(a => a.IsByRef ? Expression.Constant(null) : (Expression)Expression.Convert(a, typeof(Object))))),
                Expression.Assign(resultado, Expression.Call(typeof(Funcion).GetMethod(nameof(Ejecutar), BindingFlags.NonPublic | BindingFlags.Static),
                    Expression.Constant(p_conexion), Expression.Constant(nombre), Expression.Constant(firma), argumentos[0], valores))
            };
            // Slot i-1 of valores maps back to argument i. In the example above, Ejecutar fills
            // slots 2 and 3, which are then assigned to the two out strings.
            for (int i = 1; i < argumentos.Length; i++)
                if (argumentos[i].IsByRef)
                    cuerpo.Add(Expression.Assign(argumentos[i], Expression.Convert(Expression.ArrayIndex(valores, Expression.Constant(i - 1)), argumentos[i].Type)));
            // A block's value is its last expression, so only functions unbox the result to the
            // delegate's return type.
            if (firma.ReturnType != typeof(void))
                cuerpo.Add(Expression.Convert(resultado, firma.ReturnType));
            return Expression.Lambda<T>(Expression.Block(firma.ReturnType, new[] { valores, resultado }, cuerpo), argumentos).Compile();
        }

        #endregion

        #region Métodos privados

        private static Object Ejecutar(IDbConnection p_conexion, String p_nombre, MethodInfo p_firma, IDbTransaction p_transaccion, Object[] p_valores)
        {
            using (var comando = p_conexion.CreateCommand())
            {
                comando.CommandText = p_nombre;
                comando.CommandType = CommandType.StoredProcedure;
                comando.Transaction = p_transaccion;
                // Skipping the transaction keeps parametros aligned index for index with
                // p_valores.
                var parametros = p_firma.GetParameters().Skip(1).ToArray();
                for (int i = 0; i < parametros.Length; i++)
                    Agregar(comando, parametros[i], parametros[i].Name, p_valores[i]);
                // ReturnParameter has Position -1, which Agregar turns into an output direction,
                // and it carries any [return: VARCHAR2] size.
                if (p_firma.ReturnType != typeof(void))
                    Agregar(comando, p_firma.ReturnParameter, RESULTADO, null);
                comando.ExecuteNonQuery();
                // Out parameters have by-ref types such as String&, so GetElementType gives String
                // as the conversion target.
                for (int i = 0; i < parametros.Length; i++)
                    if (parametros[i].IsOut)
                        p_valores[i] = Valor(comando, parametros[i].Name, parametros[i].ParameterType.GetElementType());
                return p_firma.ReturnType == typeof(void) ? null : Valor(comando, RESULTADO, p_firma.ReturnType);
            }
        }

        private static void Agregar(IDbCommand p_comando, ParameterInfo p_parametro, String p_nombre, Object p_valor)
        {
            var parametro = p_comando.CreateParameter();
            parametro.ParameterName = p_nombre;
            parametro.Direction = p_parametro.IsOut || p_parametro.Position < 0 ? ParameterDirection.Output : ParameterDirection.Input;
            // Null inputs and the null placeholders for outputs are both sent as DBNull.
            parametro.Value = p_valor ?? DBNull.Value;
            var varchar2 = p_parametro.GetCustomAttribute<VARCHAR2Attribute>();
            if (varchar2 != null)
            {
                parametro.DbType = DbType.String;
                parametro.Size = varchar2.Tamano;
            }
            p_comando.Parameters.Add(parametro);
        }

        private static Object Valor(IDbCommand p_comando, String p_nombre, Type p_tipo)
        {
            var valor = ((IDataParameter)p_comando.Parameters[p_nombre]).Value;
            if (valor == null || valor is DBNull)
                return null;
            // Nullable targets convert to their underlying type, so a result read for Decimal? is
            // converted to Decimal. DBNull has already returned null above.
            return Convert.ChangeType(valor, Nullable.GetUnderlyingType(p_tipo) ?? p_tipo);
        }

        #endregion
    }
}
