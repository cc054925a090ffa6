/*
 * Prints by running an external report process, passing the template, the userid string and every
 * report and destination parameter as separate arguments. It then waits up to tiempoEspera
 * milliseconds for the process. A timeout or a non-zero exit code throws; otherwise standard
 * output goes to the destination's ProcesarResultado.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace Dalrazo.Sga.DescargaPallet.Impresion
{
	/// <summary>
	/// Imprime con el runtime local de Oracle Reports, rwrun60.
	/// </summary>
	[Serializable]
	public class ControladorImpresion7i : IControladorImpresion
	{
		#region Atributos

		private readonly string usuario;
		private readonly string password;
		private readonly string bd;
		private readonly int tiempoEspera;

		#endregion

		#region Constructores

		/// <param name="p_tiempoEspera">Milisegundos que se espera a que termine rwrun60.</param>
		public ControladorImpresion7i(string p_usuario, string p_password, string p_bd, int p_tiempoEspera)
		{
			usuario = p_usuario;
			password = p_password;
			bd = p_bd;
			tiempoEspera = p_tiempoEspera;
		}

		#endregion

		#region Metodos

		public object Imprimir(
			IDbTransaction p_transaccion,
			string p_plantilla,
			IDictionary<string, object> p_parametros,
			IDestinoImpresion p_destino)
		{
			// The check uses is, so subclasses of DestinoImpresora and DestinoPdf are also
			// accepted.
			if (!(p_destino is DestinoImpresora || p_destino is DestinoPdf))
				throw new Exception("Destino no soportado");
			var inicio = new ProcessStartInfo("rwrun60") { RedirectStandardOutput = true, RedirectStandardError = true };
			// ArgumentList passes each item as one argument, so values with spaces need no
			// quoting; values are formatted without escaping.
			inicio.ArgumentList.Add("report=" + p_plantilla);
			inicio.ArgumentList.Add(string.Format("userid={0}/{1}@{2}", usuario, password, bd));
			foreach (var p in p_parametros.Concat(p_destino.Parametros))
				inicio.ArgumentList.Add(string.Format("{0}={1}", p.Key, p.Value));
			Trace.WriteLine(string.Format("Imprimiendo: {0}", p_plantilla));
			using (var proceso = Process.Start(inicio))
			{
				// Both streams are drained asynchronously before the wait, so a full pipe cannot
				// block the child while WaitForExit runs.
				var salida = proceso.StandardOutput.ReadToEndAsync();
				var error = proceso.StandardError.ReadToEndAsync();
				if (!proceso.WaitForExit(tiempoEspera))
				{
					// Kill(true) also ends the child's own processes before the timeout is
					// reported.
					proceso.Kill(true);
					throw new Exception(string.Format("La impresión de {0} no ha terminado en {1} ms", p_plantilla, tiempoEspera));
				}
				if (proceso.ExitCode != 0)
					throw new Exception(string.Format("Error de impresión de {0}:\n{1}{2}", p_plantilla, salida.Result, error.Result));
				Trace.WriteLine("Impresión terminada");
				return p_destino.ProcesarResultado(salida.Result);
			}
		}

		#endregion Metodos
	}
}
