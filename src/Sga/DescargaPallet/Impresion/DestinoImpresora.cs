/*
 * Destination for a named printer: it asks the server for destype printer with that printer as
 * desname, and returns the server's response text unchanged.
 */
using System.Collections.Generic;

namespace Dalrazo.Sga.DescargaPallet.Impresion
{
	public class DestinoImpresora : IDestinoImpresion
	{
		public DestinoImpresora(string p_impresora)
		{
			Parametros = new Dictionary<string, object>() { { "destype", "printer" }, { "desname", p_impresora } };
		}

		public IDictionary<string, object> Parametros { get; private set; }

		public object ProcesarResultado(string p_resultado)
		{
			return p_resultado;
		}
	}
}
