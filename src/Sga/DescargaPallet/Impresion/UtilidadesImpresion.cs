/*
 * Adds extension methods on the print controller for delivery notes, labels, invoices, offers and
 * orders. Each full overload looks up the report template through the database package, builds a
 * dictionary of report parameters and hands both to the controller's Imprimir with the chosen
 * destination. The shorter overloads only fill in defaults and forward. A failure in the template
 * lookup or in printing is rethrown as a new exception whose message names the step and the
 * document kind, with the original kept as the inner exception.
 */
using System.Data;
using System.Collections.Generic;
using Dalrazo.Bd;
using System;

namespace Dalrazo.Sga.DescargaPallet.Impresion
{
	public static class UtilidadesImpresion
	{
		#region ImprimirAlbaran

		public static object ImprimirAlbaran(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_ggalbtip_cod,
			int? p_n_albaran,
			IDestinoImpresion p_destino)
		{
			// Defaults the document type to "V" and leaves the priced flag unset.
			return ImprimirAlbaran(p_controlador, p_transaccion, p_opcion, p_empgrupo_cod, p_emp_cod, "V", p_ggalbtip_cod, p_n_albaran, null, p_destino);
		}

		public static object ImprimirAlbaran(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_tip_vc,
			string p_ggalbtip_cod,
			int? p_n_albaran,
			IDestinoImpresion p_destino)
		{
			return ImprimirAlbaran(p_controlador, p_transaccion, p_opcion, p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggalbtip_cod, p_n_albaran, null, p_destino);
		}

		public static object ImprimirAlbaran(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_tip_vc,
			string p_ggalbtip_cod,
			int? p_n_albaran,
			bool? p_valorado,
			IDestinoImpresion p_destino)
		{
			// Passing null copies resolves to the full overload below, so no copies parameter is
			// sent.
			return p_controlador.ImprimirAlbaran(p_transaccion, p_opcion, p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggalbtip_cod, p_n_albaran, p_valorado, null, p_destino);
		}

		public static object ImprimirAlbaran(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_tip_vc,
			string p_ggalbtip_cod,
			int? p_n_albaran,
			bool? p_valorado,
			int? p_copias,
			IDestinoImpresion p_destino)
		{
			var plantilla = default(string);
			try
			{
				// The template is chosen by group, company, the "ALBARANES" category, the note
				// type and the option.
				plantilla = Ggautdoc_pkg.PLANTILLA(p_transaccion, p_empgrupo_cod, p_emp_cod, "ALBARANES", p_ggalbtip_cod, p_opcion);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Error al obtener la plantilla para imprimir albarán:\n{0}", e.Message), e);
			}
			// The "from" and "to" values are equal so the report covers exactly one note; a null
			// number is passed as is.
			var parametros = new Dictionary<string, object>()
			{
				{ "p_empgrupo_cod", p_empgrupo_cod },
				{ "p_emp_cod", p_emp_cod },
				{ "p_tip_vc", p_tip_vc },
				{ "p_ggalbtip_cod_des", p_ggalbtip_cod },
				{ "p_ggalbtip_cod_has", p_ggalbtip_cod },
				{ "p_n_albaran_des", p_n_albaran },
				{ "p_n_albaran_has", p_n_albaran },
				{ "p_impreso_sn", "N" },
				{ "paramform", "NO" },
				{ "p_plantilla", p_opcion }
			};
			// Added only when given: true becomes "S", false "N"; with null the report uses its
			// own default.
			if (p_valorado.HasValue) parametros.Add("P_VALORADO_SN", p_valorado.Value ? "S" : "N");
			// A null count counts as 1, so the entry is added only for two or more copies, e.g. 3
			// adds 3, while null, 1, 0 or negatives add nothing.
			if (p_copias.GetValueOrDefault(1) > 1) parametros.Add("P_COPIAS", p_copias.Value);
			try
			{
				// Whatever the controller returns is passed back to the caller unchanged.
				return p_controlador.Imprimir(p_transaccion, plantilla, parametros, p_destino);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Error al imprimir albarán:\n{0}", e.Message), e);
			}
		}

		public static object ImprimirEtiqueta(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_ggalbtip_cod,
			int? p_n_albaran,
			IDestinoImpresion p_destino)
		{
			// Same default type "V" as for notes.
			return ImprimirEtiqueta(p_controlador, p_transaccion, p_opcion, p_empgrupo_cod, p_emp_cod, "V", p_ggalbtip_cod, p_n_albaran, p_destino);
		}

		public static object ImprimirEtiqueta(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_tip_vc,
			string p_ggalbtip_cod,
			int? p_n_albaran,
			IDestinoImpresion p_destino)
		{
			var plantilla = default(string);
			try
			{
				// Unlike notes, the lookup key joins the document type and the note type, e.g. "V"
				// followed by the type code, under the "ALBETIQ" category.
				plantilla = Ggautdoc_pkg.PLANTILLA(p_transaccion, p_empgrupo_cod, p_emp_cod, "ALBETIQ", p_tip_vc + p_ggalbtip_cod, p_opcion);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Error al obtener la plantilla para imprimir etiqueta:\n{0}", e.Message), e);
			}
			// Same range keys as for notes, but without the template option or priced and copies
			// entries.
			var parametros = new Dictionary<string, object>()
			{
				{ "p_empgrupo_cod", p_empgrupo_cod },
				{ "p_emp_cod", p_emp_cod },
				{ "p_tip_vc", p_tip_vc },
				{ "p_ggalbtip_cod_des", p_ggalbtip_cod },
				{ "p_ggalbtip_cod_has", p_ggalbtip_cod },
				{ "p_n_albaran_des", p_n_albaran },
				{ "p_n_albaran_has", p_n_albaran },
				{ "p_impreso_sn", "N" },
				{ "paramform", "NO" }
			};
			try
			{
				return p_controlador.Imprimir(p_transaccion, plantilla, parametros, p_destino);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Error al imprimir etiqueta:\n{0}", e.Message), e);
			}
		}

		#endregion

		#region ImprimirFactura

		public static object ImprimirFactura(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_tip_vc,
			string p_factutipo_cod,
			int? p_n_factura,
			IDestinoImpresion p_destino)
		{
			var plantilla = default(string);
			try
			{
				// Invoices use DAME_PLANTILLA, which also receives the document type as an extra
				// argument.
				plantilla = Ggautdoc_pkg.DAME_PLANTILLA(p_transaccion, p_empgrupo_cod, p_emp_cod, "FACTURAS", p_factutipo_cod, p_opcion, p_tip_vc);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Error al obtener la plantilla para imprimir factura:\n{0}", e.Message), e);
			}
			// The invoice report gets neither "paramform" nor the template option.
			var parametros = new Dictionary<string, object>()
			{
				{ "p_empgrupo_cod", p_empgrupo_cod },
				{ "p_emp_cod", p_emp_cod },
				{ "p_tip_vc", p_tip_vc },
				{ "p_factutipo_cod_des", p_factutipo_cod },
				{ "p_factutipo_cod_has", p_factutipo_cod },
				{ "p_n_factura_des", p_n_factura },
				{ "p_n_factura_has", p_n_factura },
				{ "p_impreso_sn", "N" }
			};
			try
			{
				return p_controlador.Imprimir(p_transaccion, plantilla, parametros, p_destino);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Error al imprimir factura:\n{0}", e.Message), e);
			}
		}

		#endregion ImprimirFactura

		#region ImprimirOferta

		public static object ImprimirOferta(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_ggofetip_cod,
			int? p_n_ofe,
			IDestinoImpresion p_destino)
		{
			// Defaults the document type to "V".
			return ImprimirOferta(p_controlador, p_transaccion, p_opcion, p_empgrupo_cod, p_emp_cod, "V", p_ggofetip_cod, p_n_ofe, p_destino);
		}

		public static object ImprimirOferta(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_tip_vc,
			string p_ggofetip_cod,
			int? p_n_ofe,
			IDestinoImpresion p_destino)
		{
			var plantilla = default(string);
			try
			{
				plantilla = Ggautdoc_pkg.DAME_PLANTILLA(p_transaccion, p_empgrupo_cod, p_emp_cod, "OFERTAS", p_ggofetip_cod, p_opcion, p_tip_vc);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Error al obtener la plantilla para imprimir oferta:\n{0}", e.Message), e);
			}
			// The offer report takes its own parameter names; "p_tipo" is always "V" whatever type
			// was passed, with history "S" and language "CAS" fixed.
			var parametros = new Dictionary<string, object>()
			{
				{ "p_grupo", p_empgrupo_cod },
				{ "p_emp", p_emp_cod },
				{ "p_tip_vc", p_tip_vc },
				{ "p_oferta_des", p_ggofetip_cod },
				{ "p_oferta_has", p_ggofetip_cod },
				{ "p_ofe_des", p_n_ofe },
				{ "p_ofe_has", p_n_ofe },
				{ "p_tipo", "V" },
				{ "p_HISTORICO", "S" },
				{ "p_idioma", "CAS" },
				{ "p_impreso_sn", "N" },
				{ "paramform", "NO" },
				{ "p_plantilla", p_opcion }
			};
			try
			{
				return p_controlador.Imprimir(p_transaccion, plantilla, parametros, p_destino);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Error al imprimir oferta:\n{0}", e.Message), e);
			}
		}

		#endregion ImprimirOferta

		#region ImprimirPedido

		public static object ImprimirPedido(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_ggpedtip_cod,
			int? p_n_pedido,
			IDestinoImpresion p_destino)
		{
			// Defaults the document type to "V".
			return ImprimirPedido(p_controlador, p_transaccion, p_opcion, p_empgrupo_cod, p_emp_cod, "V", p_ggpedtip_cod, p_n_pedido, p_destino);
		}

		public static object ImprimirPedido(
			this IControladorImpresion p_controlador,
			IDbTransaction p_transaccion,
			string p_opcion,
			string p_empgrupo_cod,
			string p_emp_cod,
			string p_tip_vc,
			string p_ggpedtip_cod,
			int? p_n_pedido,
			IDestinoImpresion p_destino)
		{
			var plantilla = default(string);
			try
			{
				// Same PLANTILLA lookup as for notes, under the "PEDIDOS" category.
				plantilla = Ggautdoc_pkg.PLANTILLA(p_transaccion, p_empgrupo_cod, p_emp_cod, "PEDIDOS", p_ggpedtip_cod, p_opcion);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Error al obtener la plantilla para imprimir pedido:\n{0}", e.Message), e);
			}
			// Equal "from" and "to" values limit the report to the single order.
			var parametros = new Dictionary<string, object>()
			{
				{ "p_empgrupo_cod", p_empgrupo_cod },
				{ "p_emp_cod", p_emp_cod },
				{ "p_tip_vc", p_tip_vc },
				{ "p_ggpedtip_cod_des", p_ggpedtip_cod },
				{ "p_ggpedtip_cod_has", p_ggpedtip_cod },
				{ "p_n_pedido_des", p_n_pedido },
				{ "p_n_pedido_has", p_n_pedido },
				{ "p_impreso_sn", "N" },
				{ "paramform", "NO" },
				{ "p_plantilla", p_opcion }
			};
			try
			{
				return p_controlador.Imprimir(p_transaccion, plantilla, parametros, p_destino);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Error al imprimir pedido:\n{0}", e.Message), e);
			}
		}

		#endregion ImprimirPedido
	}
}
