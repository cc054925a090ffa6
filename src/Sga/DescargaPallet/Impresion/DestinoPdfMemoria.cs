using System.Collections.Generic;
using System.Text;

namespace Dalrazo.Sga.DescargaPallet.Impresion
{
	/// <summary>
	/// El PDF vuelve como los bytes del texto Latin1 de la respuesta, uno por carácter.
	/// </summary>
	public class DestinoPdfMemoria : IDestinoImpresion
	{
		public DestinoPdfMemoria()
		{
			Parametros = new Dictionary<string, object>() { { "destype", "cache" }, { "desformat", "pdf" } };
		}

		public IDictionary<string, object> Parametros { get; private set; }

		public object ProcesarResultado(string p_resultado)
		{
			return Encoding.Latin1.GetBytes(p_resultado);
		}
	}
}
