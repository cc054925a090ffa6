using System.Collections.Generic;

namespace Dalrazo.Sga.DescargaPallet.Impresion
{
	/// <summary>
	/// Adónde va un report: los parámetros de destino y el tratamiento de la respuesta del servidor.
	/// </summary>
	public interface IDestinoImpresion
	{
		IDictionary<string, object> Parametros { get; }

		object ProcesarResultado(string p_resultado);
	}
}
