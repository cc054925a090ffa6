/*
 * Chooses and builds the print controller for a session from settings, reading each setting from
 * the application config first and from the database parameters within the given transaction when
 * the config value is empty. When the Dalrazo server, port and reports server are all known and
 * the port parses, it returns one of two 11g controllers. A bad port yields a controller that
 * prints nothing. Otherwise it falls back to the 7i controller, which needs a wait time in the
 * config.
 */
using System;
using System.Data;
using System.Configuration;
using Dalrazo.Bd;
using System.Diagnostics;

namespace Dalrazo.Sga.DescargaPallet.Impresion
{
	public static class ControladorImpresion
	{
		/// <summary>
		/// Only stored here: this class never sets or reads it, so whatever caller assigns it
		/// decides which factory is shared.
		/// </summary>
		private static Func<IDbTransaction, IControladorImpresion> predeterminado;

		public static Func<IDbTransaction, IControladorImpresion> Predeterminado
		{
			get { return predeterminado; }
			set { predeterminado = value; }
		}

		public static Func<IDbTransaction, IControladorImpresion> Obtener(string p_usuario, string p_password, string p_bd)
		{
			// Returns a factory that keeps the credentials and resolves the settings again on each
			// call, using whichever transaction is passed at that time.
			return p_transaccion => Obtener(p_transaccion, p_usuario, p_password, p_bd);
		}

		public static IControladorImpresion Obtener(IDbTransaction p_transaccion, string p_usuario, string p_password, string p_bd)
		{
			// Each of the three settings is looked up the same way: the app config wins, and the
			// database parameter is consulted only when the config entry is missing or empty.
			var servidorDalrazo = ConfigurationManager.AppSettings["impresion_servidor_dalrazo"];
			if (string.IsNullOrEmpty(servidorDalrazo))
				servidorDalrazo = Param_pkg.DAME_PARAM(p_transaccion, "PDA_IMPR_SERVIDOR_DALRAZO");
			var textoPuerto = ConfigurationManager.AppSettings["impresion_puerto"];
			if (string.IsNullOrEmpty(textoPuerto))
				textoPuerto = Param_pkg.DAME_PARAM(p_transaccion, "PDA_IMPR_PUERTO");
			var servidorReports = ConfigurationManager.AppSettings["impresion_servidor_reports"];
			if (string.IsNullOrEmpty(servidorReports))
				servidorReports = Param_pkg.DAME_PARAM(p_transaccion, "PDA_IMPR_SERVIDOR_REPORTS");
			// All three values are needed for the 11g path; if any one is empty, the 7i path is
			// taken instead, even when the other two are set.
			if (!string.IsNullOrEmpty(servidorDalrazo) && !string.IsNullOrEmpty(textoPuerto) && !string.IsNullOrEmpty(servidorReports))
			{
				if (int.TryParse(textoPuerto, out int puerto))
				{
					// Only the config can pick the direct variant: "DIRECTA" in any letter case;
					// any other value or no entry gives the standard 11g controller.
					if (string.Equals(ConfigurationManager.AppSettings["impresion11g"], "DIRECTA", StringComparison.OrdinalIgnoreCase))
						return new ControladorImpresion11gDirecta(servidorDalrazo, puerto, servidorReports, p_usuario, p_password, p_bd);
					else
						return new ControladorImpresion11g(servidorDalrazo, puerto, servidorReports, p_usuario, p_password, p_bd);
				}
				else
				{
					Trace.WriteLine(string.Format("Advertencia: {0} no es un puerto válido. Revise el parámetro PDA_IMPR_PUERTO. No se imprimirá!", textoPuerto));
					// Printing is skipped silently apart from the trace warning, so callers still
					// get a usable controller.
					return new ControladorImpresionNula();
				}
			}
			else
			{
				// This value is read only from the config, with no database fallback; a missing
				// entry fails TryParse just like a non-numeric one and throws.
				var tiempoEsperaConfigurado = ConfigurationManager.AppSettings["impresion7i_tiempo_espera"];
				if (!int.TryParse(tiempoEsperaConfigurado, out int tiempoEspera))
					throw new Exception("No es un tiempo de espera válido");
				return new ControladorImpresion7i(p_usuario, p_password, p_bd, tiempoEspera);
			}
		}
	}
}
