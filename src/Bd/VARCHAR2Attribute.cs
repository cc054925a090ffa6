using System;

namespace Dalrazo.Bd
{
    /// <summary>
    /// Tamaño máximo de un parámetro o resultado VARCHAR2.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class VARCHAR2Attribute : Attribute
    {
        public Int32 Tamano { get; private set; }

        public VARCHAR2Attribute(Int32 p_tamano)
        {
            Tamano = p_tamano;
        }
    }
}
