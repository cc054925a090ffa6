/*
 * Printing controller that does nothing: Imprimir ignores every argument and always returns null,
 * so no report is produced.
 */
using System.Collections.Generic;
using System.Data;

namespace Dalrazo.Sga.DescargaPallet.Impresion
{
	public class ControladorImpresionNula : IControladorImpresion
	{
		public object Imprimir(IDbTransaction p_transaccion, string p_plantilla, IDictionary<string, object> p_parametros, IDestinoImpresion p_destino)
		{
			return null;
		}
	}
}
