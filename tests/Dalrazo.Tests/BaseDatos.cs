using System;
using System.Data;
using Npgsql;

namespace Dalrazo.Tests
{
    /// <summary>
    /// Conexión al sustituto de la base de datos (stubs/iniciar) con una transacción que se deshace al terminar.
    /// </summary>
    public class BaseDatos : IDisposable
    {
        public const String CADENA_CONEXION = "Host=127.0.0.1;Port=54329;Username=postgres;Database=postgres";

        protected readonly IDbConnection conexion;
        protected readonly IDbTransaction transaccion;

        public BaseDatos()
        {
            conexion = new NpgsqlConnection(CADENA_CONEXION);
            conexion.Open();
            transaccion = conexion.BeginTransaction();
        }

        public virtual void Dispose()
        {
            transaccion.Rollback();
            conexion.Dispose();
        }
    }
}
