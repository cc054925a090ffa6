/*
 * Destination for a PDF file: it asks for destype file and desformat pdf, with the path as
 * desname. Whatever the server answers, it returns that same path.
 */
using System.Collections.Generic;

namespace Dalrazo.Sga.DescargaPallet.Impresion
{
	public class DestinoPdf : IDestinoImpresion
	{
		private readonly string ruta;

		public DestinoPdf(string p_ruta)
		{
			ruta = p_ruta;
			Parametros = new Dictionary<string, object>() { { "destype", "file" }, { "desformat", "pdf" }, { "desname", p_ruta } };
		}

		public IDictionary<string, object> Parametros { get; private set; }

		public object ProcesarResultado(string p_resultado)
		{
			return ruta;
		}
	}
}
