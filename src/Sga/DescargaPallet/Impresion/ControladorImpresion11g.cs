/*
 * Sends a report job to a report servlet and passes its response to the print destination.
 * ControladorImpresion11g builds the servlet URL and has the database fetch it through
 * CS_UTIL_PKG.LLAMADA_URL inside the caller's transaction. ControladorImpresion11gDirecta requests
 * the same URL itself over HTTP and accepts only PDF or HTML responses. Both check the
 * destination's exact type, encode report and destination parameters into the query string, and
 * trace a copy of the URL with the password masked.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Net;
using Dalrazo.Bd;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Dalrazo.Sga.DescargaPallet.Impresion
{
	/// <summary>
	/// The constructor values are fixed for the controller's life. servidorDalrazo and puerto
	/// locate the HTTP host that gets called, servidorReports fills the server argument, and
	/// usuario, password and bd form userid.
	/// </summary>
	[Serializable]
	public class ControladorImpresion11g : IControladorImpresion
	{
		#region Atributos

		private readonly string servidorDalrazo;
		private readonly string servidorReports;
		private readonly int puerto;
		private readonly string usuario;
		private readonly string password;
		private readonly string bd;

		#endregion

		#region Constructores

		public ControladorImpresion11g(
			string p_servidorDalrazo,
			int p_puerto,
			string p_servidorReports,
			string p_usuario,
			string p_password,
			string p_bd)
		{
			servidorDalrazo = p_servidorDalrazo;
			puerto = p_puerto;
			servidorReports = p_servidorReports;
			usuario = p_usuario;
			password = p_password;
			bd = p_bd;
		}

		#endregion

		#region Metodos

		/// <summary>
		/// Lookup is by exact runtime type, so a subclass of these destinations is rejected. Each
		/// entry returns the destination unchanged.
		/// </summary>
		private static Dictionary<Type, Func<IDestinoImpresion, IDestinoImpresion>> destinosSoportados = new Dictionary<Type, Func<IDestinoImpresion, IDestinoImpresion>>()
		{
			{ typeof(DestinoImpresora), p_destino => p_destino },
			{ typeof(DestinoPdf), p_destino => p_destino },
			{ typeof(DestinoPdfMemoria), p_destino => p_destino }
		};

		public object Imprimir(
			IDbTransaction p_transaccion,
			string p_plantilla,
			IDictionary<string, object> p_parametros,
			IDestinoImpresion p_destino)
		{
			if (destinosSoportados.TryGetValue(p_destino.GetType(), out Func<IDestinoImpresion, IDestinoImpresion> conversorDestino))
				p_destino = conversorDestino(p_destino);
			else
				throw new Exception("Destino no soportado");
			// The placeholders are: 0 template; 1 to 3 user, password and database as
			// userid=user/password@db; 4 report server; 5 report parameters; 6 destination
			// parameters.
			var uri = "/reports/rwservlet?report={0}&userid={1}/{2}@{3}&server={4}&{5}&{6}&copies=1";
			// Aggregate without a seed needs at least one entry, so both parameter sets must be
			// non-empty. For example, {P_EMP: "01", P_NUM: 5} gives P_EMP=01&P_NUM=5.
			var parametrosReport = p_parametros.Select(p => string.Format("{0}={1}", p.Key, CodificarUrl(p.Value))).Aggregate((a, b) => a + "&" + b);
			var parametrosDestino = p_destino.Parametros.Select(p => string.Format("{0}={1}", p.Key, CodificarUrl(p.Value))).Aggregate((a, b) => a + "&" + b);
			// The trace copy replaces the password with ****, and only the real uri goes to the
			// database.
			var uriTraza = string.Format(uri,
				p_plantilla, usuario, "****", bd, servidorReports, parametrosReport, parametrosDestino);
			uri = string.Format(uri,
				p_plantilla, usuario, password, bd, servidorReports, parametrosReport, parametrosDestino);
			Trace.WriteLine(string.Format("Imprimiendo: {0}", uriTraza));
			string tipo, contenido;
			try
			{
				// A null p_datos means no request body, and the database returns the response body
				// in contenido.
				Cs_util_pkg.LLAMADA_URL(p_transaccion, servidorDalrazo, puerto, uri, null, out contenido, out tipo);
			}
			catch (Exception e)
			{
				var error = string.Format("Error de impresión: \n{0}\n{1}", e.Message, uriTraza);
				Trace.WriteLine(error);
				throw new Exception(error);
			}
			Trace.WriteLine("Impresión terminada");
			return p_destino.ProcesarResultado(contenido);
		}

		/// <summary>
		/// Strings are percent-escaped, so "A B" becomes A%20B. Other values go through
		/// Convert.ToString with the current culture and are not escaped.
		/// </summary>
		private static string CodificarUrl(object p_parametro)
		{
			var s = p_parametro as string;
			if (s != null)
				return Uri.EscapeDataString(s);
			else
				return Convert.ToString(p_parametro);
		}

		#endregion Metodos
	}

	[Serializable]
	public class ControladorImpresion11gDirecta : IControladorImpresion
	{
		#region Atributos

		private readonly string servidorDalrazo;
		private readonly string servidorReports;
		private readonly int puerto;
		private readonly string usuario;
		private readonly string password;
		private readonly string bd;

		#endregion

		#region Constructores

		public ControladorImpresion11gDirecta(
			string p_servidorDalrazo,
			int p_puerto,
			string p_servidorReports,
			string p_usuario,
			string p_password,
			string p_bd)
		{
			servidorDalrazo = p_servidorDalrazo;
			puerto = p_puerto;
			servidorReports = p_servidorReports;
			usuario = p_usuario;
			password = p_password;
			bd = p_bd;
		}

		#endregion

		#region Metodos

		private static Dictionary<Type, Func<IDestinoImpresion, IDestinoImpresion>> destinosSoportados = new Dictionary<Type, Func<IDestinoImpresion, IDestinoImpresion>>()
		{
			{ typeof(DestinoImpresora), p_destino => p_destino },
			{ typeof(DestinoPdf), p_destino => p_destino },
			{ typeof(DestinoPdfMemoria), p_destino => p_destino }
		};

		public object Imprimir(
			IDbTransaction p_transaccion,
			string p_plantilla,
			IDictionary<string, object> p_parametros,
			IDestinoImpresion p_destino)
		{
			if (destinosSoportados.TryGetValue(p_destino.GetType(), out Func<IDestinoImpresion, IDestinoImpresion> conversorDestino))
				p_destino = conversorDestino(p_destino);
			else
				throw new Exception("Destino no soportado");
			var uri = "/reports/rwservlet?report={0}&userid={1}/{2}@{3}&server={4}&{5}&{6}&copies=1";
			var parametrosReport = p_parametros.Select(p => string.Format("{0}={1}", p.Key, CodificarUrl(p.Value))).Aggregate((a, b) => a + "&" + b);
			var parametrosDestino = p_destino.Parametros.Select(p => string.Format("{0}={1}", p.Key, CodificarUrl(p.Value))).Aggregate((a, b) => a + "&" + b);
			var uriTraza = string.Format(uri,
				p_plantilla, usuario, "****", bd, servidorReports, parametrosReport, parametrosDestino);
			uri = string.Format(uri,
				p_plantilla, usuario, password, bd, servidorReports, parametrosReport, parametrosDestino);
			Trace.WriteLine(string.Format("Imprimiendo: {0}", uriTraza));

			try
			{
				var url = string.Format("http://{0}:{1}{2}", servidorDalrazo, puerto, uri);
				return p_destino.ProcesarResultado(
					Invoca("GET", url, null, null, null, p_resultado => p_resultado,
					servidorDalrazo, puerto, servidorReports));
			}
			catch (Exception e)
			{
				// Errors from GetResponse, such as an HTTP error status, and conversion errors all
				// land here and are rethrown with the masked URL.
				var error = string.Format("{0}\n\n{1}", e.Message, uriTraza);
				Trace.WriteLine(error);
				throw new Exception(error);
			}
		}

		private static string CodificarUrl(object p_parametro)
		{
			var s = p_parametro as string;
			if (s != null)
				return Uri.EscapeDataString(s);
			else
				return Convert.ToString(p_parametro);
		}

		/// <summary>
		/// Builds the request and sends p_datos as a form body when there is one. A PDF or HTML
		/// response is converted with p_conversor; any other content type throws an error that
		/// points to the server's job queue.
		/// </summary>
		private static T Invoca<T>(string p_metodo, string p_uri, IDictionary<string, string> p_cabecera, string p_datos, X509Certificate2 p_certificado, Func<string, T> p_conversor,
			string p_servidorDalrazo, int p_puerto, string p_servidorReports)
		{
			var r = (HttpWebRequest)HttpWebRequest.Create(p_uri);
			if (p_certificado != null)
				r.ClientCertificates.Add(p_certificado);
			r.Method = p_metodo;
			// GET requests carry no content type, and every other method is sent as form data.
			if (!p_metodo.Equals("get", StringComparison.OrdinalIgnoreCase))
				r.ContentType = "application/x-www-form-urlencoded";
			if (p_cabecera != null)
			{
				foreach (var h in p_cabecera)
				{
					r.Headers.Add(h.Key, h.Value);
				}
			}
			if (!string.IsNullOrEmpty(p_datos))
			{
				// ContentLength is the UTF-8 byte count, which matches the StreamWriter's default
				// UTF-8 encoding.
				r.ContentLength = Encoding.UTF8.GetByteCount(p_datos);
				using (var w = new StreamWriter(r.GetRequestStream()))
				{
					w.Write(p_datos);
					w.Flush();
					w.Close();
				}
			}

			using (var s = r.GetResponse())
			{
				var tipo = "";
				var contentType = s.ContentType;
				if (contentType != null)
				{
					// Only the media type before the semicolon is compared, so "application/pdf;
					// charset=x" counts as PDF.
					var partes = contentType.Split(';');
					tipo = partes[0];
				}
				// Latin-1 maps every byte to exactly one char, so PDF bytes survive in the string.
				// Other bodies are read as UTF-8.
				using (var reader = new StreamReader(s.GetResponseStream(), tipo == "application/pdf" ? Encoding.Latin1 : Encoding.UTF8))
				{
					string resultado = reader.ReadToEnd();
					if (tipo != null && tipo == "application/pdf")
					{ //Se obtuvo un PDF como resultados
						try
						{
							return p_conversor(resultado);
						}
						catch (Exception ex)
						{
							// The raw response is kept in the exception so the caller can inspect
							// what failed to convert.
							throw new ConversionRespuestaException("Error en el tratamiento de la respuesta", resultado, ex);
						}
					}
					else if (tipo != null && tipo == "text/html")
					{
						try
						{
							return p_conversor(resultado);
						}
						catch (Exception ex)
						{
							throw new ConversionRespuestaException("Error en el tratamiento de la respuesta", resultado, ex);
						}
					}

					// Any content type other than PDF or HTML reaches this point, including a
					// missing one, which leaves tipo empty.
					Trace.WriteLine(string.Format("La impresión no ha generado un PDF. Ver la cola en: http://{0}:{1}/reports/rwservlet/showjobs?server={2}",
						p_servidorDalrazo, p_puerto, p_servidorReports));
					throw new Exception(string.Format("La impresión no ha generado un PDF. Verifique la cola del servidor de Oracle Reports para obtener mas detalles:\nhttp://{0}:{1}/reports/rwservlet/showjobs?server={2}",
						p_servidorDalrazo, p_puerto, p_servidorReports));
				}
			}
		}

		/// <summary>
		/// Carries the raw response text in Respuesta alongside the conversion error.
		/// </summary>
		[Serializable]
		public class ConversionRespuestaException : Exception
		{
			public string Respuesta { get; private set; }

			public ConversionRespuestaException() { }

			public ConversionRespuestaException(string message, string p_respuesta)
				: base(message) { Respuesta = p_respuesta; }

			public ConversionRespuestaException(string message, string p_respuesta, Exception inner)
				: base(message, inner) { Respuesta = p_respuesta; }

			protected ConversionRespuestaException(
			  System.Runtime.Serialization.SerializationInfo info,
			  System.Runtime.Serialization.StreamingContext context)
				: base(info, context) { }
		} 

		#endregion Metodos
	}
}
