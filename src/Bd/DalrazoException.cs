using System;

namespace Dalrazo.Bd
{
    /// <summary>
    /// Error de una llamada a la base de datos; Origen es el miembro llamado.
    /// </summary>
    public class DalrazoException : Exception
    {
        public String Origen { get; private set; }

        public DalrazoException(String p_mensaje, String p_origen)
            : base(p_mensaje)
        {
            Origen = p_origen;
        }
    }
}
