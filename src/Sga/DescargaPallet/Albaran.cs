/*
 * Identifies an albaran by its type and number. Two instances are equal when both fields match,
 * and the hash combines the same fields, so it works as a dictionary or set key.
 */
using System;

namespace Dalrazo.Sga.DescargaPallet
{
    class Albaran : IEquatable<Albaran>
    {
        public String Tipo { get; private set; }
        public Int32 Numero { get; private set; }

        public Albaran(String tipo, Int32 numero)
        {
            Tipo = tipo;
            Numero = numero;
        }

        public Boolean Equals(Albaran other)
        {
            // String equality treats two null types as equal.
            return other != null && this.Tipo == other.Tipo && this.Numero == other.Numero;
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as Albaran);
        }

        public override Int32 GetHashCode()
        {
            return HashCode.Combine(Tipo, Numero);
        }
    }
}
