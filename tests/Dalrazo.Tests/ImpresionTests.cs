/*
 * Runs every print controller end to end through the Reports and database services. The
 * constructor unlocks the process-wide AppSettings so that tests can rewrite keys, and
 * ControladorImpresion.Obtener picks a controller from those keys and the param_sga rows. Each
 * test reads its output back as Latin1 text, from the returned bytes, from the given PDF path or
 * from the single file the Reports service leaves in the printer's queue folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text;
using Dalrazo.Sga.DescargaPallet.Impresion;
using Npgsql;
using Xunit;

namespace Dalrazo.Tests
{
    /// <summary>
    /// Contra los sustitutos de stubs/iniciar. Los ajustes de App.config se cambian en cada prueba y
    /// se restauran al terminar; las pruebas de esta clase no corren en paralelo entre sí.
    /// </summary>
    public class ImpresionTests : BaseDatos
    {
        /// <summary>
        /// Folder where printer jobs land, one subfolder per printer name.
        /// </summary>
        private const String COLA = "/tmp/dalrazo-stubs/cola";
        /// <summary>
        /// AppSettings is shared by the whole process, so every change here is seen by later calls
        /// to ControladorImpresion.Obtener.
        /// </summary>
        private readonly NameValueCollection ajustes = ConfigurationManager.AppSettings;
        private readonly NameValueCollection originales;
        /// <summary>
        /// Parameters sent with every report. The server lists them back as "name = value" lines,
        /// and the ñ must come back intact through the Latin1 decoding in Texto.
        /// </summary>
        private readonly Dictionary<String, Object> parametros = new Dictionary<String, Object>() { { "p_uno", "año 1" }, { "p_dos", 2 } };

        public ImpresionTests()
        {
            // AppSettings is read-only at run time, and clearing its internal IsReadOnly flag by
            // reflection allows assignments. The copy is taken afterwards, so it holds the values
            // as loaded.
            typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ajustes, false);
            originales = new NameValueCollection(ajustes);
        }

        public override void Dispose()
        {
            // Every key present now gets its saved value back. A key absent at the start gets
            // null, since originales has no entry for it.
            foreach (var clave in ajustes.AllKeys)
                ajustes[clave] = originales[clave];
            // The base Dispose rolls back the transaction, which also undoes the deletions made by
            // BorrarParametros.
            base.Dispose();
        }

        private IControladorImpresion Controlador()
        {
            // Obtener returns a function from transaction to controller. Each new call reads the
            // current settings, so a test that changes a key must call Controlador() again.
            return ControladorImpresion.Obtener("usuario", "secreto", "bd")(transaccion);
        }

        private void BorrarParametros(String p_param_cod)
        {
            // Deletes the param_sga rows whose param_cod starts with the prefix. An empty prefix
            // matches every row. The command runs on the test transaction, so the rollback
            // restores them.
            using (var comando = new NpgsqlCommand("DELETE FROM param_sga WHERE param_cod LIKE @p_param_cod || '%'", (NpgsqlConnection)conexion, (NpgsqlTransaction)transaccion))
            {
                comando.Parameters.AddWithValue("p_param_cod", p_param_cod);
                comando.ExecuteNonQuery();
            }
        }

        private static String Texto(Byte[] p_pdf)
        {
            return Encoding.Latin1.GetString(p_pdf);
        }

        private static void EsPdfCompleto(Byte[] p_pdf)
        {
            // The first 15 characters are the version line plus a comment line of four high bytes.
            Assert.Equal("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n", Texto(p_pdf).Substring(0, 15));
            Assert.EndsWith("%%EOF\n", Texto(p_pdf));
        }

        private static String Cola(String p_impresora)
        {
            // Assert.Single fails when the printer folder holds no file or more than one, which is
            // why each test invents a fresh printer name.
            return Texto(File.ReadAllBytes(Assert.Single(Directory.GetFiles(Path.Combine(COLA, p_impresora)))));
        }

        private class DestinoDesconocido : IDestinoImpresion
        {
            /// <summary>
            /// A destination with no destype, which the controllers must refuse with "Destino no
            /// soportado".
            /// </summary>
            public IDictionary<String, Object> Parametros { get { return new Dictionary<String, Object>(); } }
            public Object ProcesarResultado(String p_resultado) { return p_resultado; }
        }

        [Fact]
        public void Obtener_EligeElControladorSegunAjustesYParametros()
        {
            // With the loaded settings the 11g controller is chosen. impresion11g = directa
            // switches to the direct variant, and impresion_puerto = no gives the null controller,
            // whose Imprimir returns null.
            Assert.IsType<ControladorImpresion11g>(Controlador());
            ajustes["impresion11g"] = "directa";
            Assert.IsType<ControladorImpresion11gDirecta>(Controlador());
            ajustes["impresion_puerto"] = "no";
            Assert.Null(Assert.IsType<ControladorImpresionNula>(Controlador()).Imprimir(transaccion, "x", parametros, new DestinoPdfMemoria()));

            // With all four keys blank the choice still gives 11g, so it comes from param_sga.
            // Once the PDA_IMPR_SERVIDOR_REPORTS rows are gone, it drops to 7i.
            ajustes["impresion11g"] = ajustes["impresion_servidor_dalrazo"] = ajustes["impresion_puerto"] = ajustes["impresion_servidor_reports"] = "";
            Assert.IsType<ControladorImpresion11g>(Controlador());
            BorrarParametros("PDA_IMPR_SERVIDOR_REPORTS");
            Assert.IsType<ControladorImpresion7i>(Controlador());
            // An unparseable 7i timeout makes the controller lookup itself throw, before anything
            // is printed.
            ajustes["impresion7i_tiempo_espera"] = "mucho";
            Assert.Equal("No es un tiempo de espera válido", Assert.Throws<Exception>(() => Controlador()).Message);
        }

        [Fact]
        public void Controlador11g_ImprimeEnImpresoraEnPdfYEnMemoria()
        {
            var controlador = Controlador();
            var impresora = "impresora" + Guid.NewGuid().ToString("N");
            var ruta = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

            // For a printer, the returned text is the server's reply naming the queued file, whose
            // path contains the printer name. The parameters appear in the order sent: report and
            // server first, then p_uno and p_dos.
            Assert.Contains(impresora, (String)controlador.Imprimir(transaccion, "informe", parametros, new DestinoImpresora(impresora)));
            Assert.Contains("(report = informe) ' (server = rep_dalrazo) ' (p_uno = año 1) ' (p_dos = 2)", Cola(impresora));
            // DestinoPdf hands back its own path, and the file there must be a whole PDF.
            Assert.Equal(ruta, controlador.Imprimir(transaccion, "informe", parametros, new DestinoPdf(ruta)));
            EsPdfCompleto(File.ReadAllBytes(ruta));
            var pdf = (Byte[])controlador.Imprimir(transaccion, "informe", parametros, new DestinoPdfMemoria());
            EsPdfCompleto(pdf);
            Assert.Equal("Destino no soportado", Assert.Throws<Exception>(() => controlador.Imprimir(transaccion, "informe", parametros, new DestinoDesconocido())).Message);
        }

        [Fact]
        public void Controlador11gDirecta_ImprimeEnMemoriaYRechazaLoQueNoEsPdfNiHtml()
        {
            ajustes["impresion11g"] = "DIRECTA";
            var controlador = Controlador();

            var pdf = (Byte[])controlador.Imprimir(transaccion, "informe", parametros, new DestinoPdfMemoria());
            EsPdfCompleto(pdf);
            Assert.Contains("(server = rep_dalrazo)", Texto(pdf));
            // An empty report name makes the server answer text/plain with an error. The direct
            // controller refuses it with a message carrying the showjobs URL for rep_dalrazo on
            // port 8890.
            var error = Assert.Throws<Exception>(() => controlador.Imprimir(transaccion, "", parametros, new DestinoPdfMemoria()));
            Assert.Contains("http://127.0.0.1:8890/reports/rwservlet/showjobs?server=rep_dalrazo", error.Message);
        }

        [Fact]
        public void Controlador7i_ImprimeConRwrun60YFallaSiTerminaMalOTarda()
        {
            // Blanking both servers and deleting every param_sga row forces the 7i controller, as
            // in the selection test.
            ajustes["impresion_servidor_dalrazo"] = "";
            ajustes["impresion_servidor_reports"] = "";
            BorrarParametros("");
            var controlador = Controlador();
            var impresora = "impresora" + Guid.NewGuid().ToString("N");
            var ruta = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

            controlador.Imprimir(transaccion, "informe", parametros, new DestinoImpresora(impresora));
            // Unlike 11g, there is no server parameter, and destype follows the report parameters.
            Assert.Contains("(report = informe) ' (p_uno = año 1) ' (p_dos = 2) ' (destype = printer)", Cola(impresora));
            Assert.Equal(ruta, controlador.Imprimir(transaccion, "informe", parametros, new DestinoPdf(ruta)));
            EsPdfCompleto(File.ReadAllBytes(ruta));
            // The 7i controller has no in-memory output, so DestinoPdfMemoria is refused.
            Assert.Equal("Destino no soportado", Assert.Throws<Exception>(() => controlador.Imprimir(transaccion, "informe", parametros, new DestinoPdfMemoria())).Message);
            // For an empty report name the runtime exits with code 1 and prints its error, and
            // that text surfaces in the exception.
            Assert.Contains("no report name", Assert.Throws<Exception>(() => controlador.Imprimir(transaccion, "", parametros, new DestinoPdf(ruta))).Message);
            // The timeout is set before calling Controlador() again so that it is read. At 1 ms
            // the run cannot finish, and the message names the limit.
            ajustes["impresion7i_tiempo_espera"] = "1";
            Assert.Contains("no ha terminado en 1 ms", Assert.Throws<Exception>(() => Controlador().Imprimir(transaccion, "informe", parametros, new DestinoPdf(ruta))).Message);
        }

        [Fact]
        public void UtilidadesImpresion_ImprimenLaPlantillaDeLaBaseDeDatosConSusParametros()
        {
            var controlador = Controlador();

            // Each helper fills in the template's parameter list. Albarán 15, valued, with 2
            // copies becomes from/to number 15, P_VALORADO_SN = S and P_COPIAS = 2. NORMAL travels
            // as p_plantilla, while the report name comes from the database.
            Assert.Contains("(report = albaran_normal) ' (server = rep_dalrazo) ' (p_empgrupo_cod = 01) ' (p_emp_cod = 01) ' (p_tip_vc = V) ' (p_ggalbtip_cod_des = AV) ' (p_ggalbtip_cod_has = AV) ' (p_n_albaran_des = 15) ' (p_n_albaran_has = 15) ' (p_impreso_sn = N) ' (paramform = NO) ' (p_plantilla = NORMAL) ' (P_VALORADO_SN = S) ' (P_COPIAS = 2)",
                Texto((Byte[])controlador.ImprimirAlbaran(transaccion, "NORMAL", "01", "01", "V", "AV", 15, true, 2, new DestinoPdfMemoria())));
            Assert.Contains("(report = etiqueta_albaran) ' (server = rep_dalrazo) ' (p_empgrupo_cod = 01) ' (p_emp_cod = 01) ' (p_tip_vc = V) ' (p_ggalbtip_cod_des = AV)",
                Texto((Byte[])controlador.ImprimirEtiqueta(transaccion, "NORMAL", "01", "01", "AV", 15, new DestinoPdfMemoria())));
            // Only ImprimirAlbaran and ImprimirFactura take the buy/sell type. The label, offer
            // and order helpers send V without taking it.
            Assert.Contains("(report = factura_compra) ' (server = rep_dalrazo) ' (p_empgrupo_cod = 01) ' (p_emp_cod = 01) ' (p_tip_vc = C) ' (p_factutipo_cod_des = FV) ' (p_factutipo_cod_has = FV) ' (p_n_factura_des = 3)",
                Texto((Byte[])controlador.ImprimirFactura(transaccion, "NORMAL", "01", "01", "C", "FV", 3, new DestinoPdfMemoria())));
            // The offer report uses its own parameter names, p_grupo and p_emp.
            Assert.Contains("(report = oferta) ' (server = rep_dalrazo) ' (p_grupo = 01) ' (p_emp = 01) ' (p_tip_vc = V) ' (p_oferta_des = OF) ' (p_oferta_has = OF) ' (p_ofe_des = 4)",
                Texto((Byte[])controlador.ImprimirOferta(transaccion, "NORMAL", "01", "01", "OF", 4, new DestinoPdfMemoria())));
            Assert.Contains("(report = pedido) ' (server = rep_dalrazo) ' (p_empgrupo_cod = 01) ' (p_emp_cod = 01) ' (p_tip_vc = V) ' (p_ggpedtip_cod_des = PV) ' (p_ggpedtip_cod_has = PV) ' (p_n_pedido_des = 9)",
                Texto((Byte[])controlador.ImprimirPedido(transaccion, "NORMAL", "01", "01", "PV", 9, new DestinoPdfMemoria())));
            // Albarán type XX has no template in the data, so the helper throws with the template
            // error text.
            var error = Assert.Throws<Exception>(() => controlador.ImprimirAlbaran(transaccion, "NORMAL", "01", "01", "XX", 15, new DestinoPdfMemoria()));
            Assert.StartsWith("Error al obtener la plantilla para imprimir albarán:", error.Message);
        }
    }
}
