using System;

namespace Dalrazo.Bd
{
    /// <summary>
    /// Nombre en la base de datos del procedimiento o función que llama el delegado.
    /// </summary>
    [AttributeUsage(AttributeTargets.Delegate)]
    public class NombreAttribute : Attribute
    {
        public String Nombre { get; private set; }

        public NombreAttribute(String p_nombre)
        {
            Nombre = p_nombre;
        }
    }
}
