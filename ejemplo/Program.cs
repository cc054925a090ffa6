using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using Dalrazo.Bd.ConversionUnidades;
using Dalrazo.Sga.DescargaPallet.Bd;
using Dalrazo.Sga.DescargaPallet.Impresion;
using Npgsql;

namespace Dalrazo.Ejemplo
{
    /// <summary>
    /// Descripción de un medio de envío, conversión de una cantidad de un artículo a su unidad visual
    /// (ajuste PRESEN) y vuelta, e impresión de un albarán en PDF por el controlador predeterminado.
    /// </summary>
    public static class Program
    {
        public static Int32 Main(String[] args)
        {
            if (args.Length != 9)
            {
                Console.Error.WriteLine("Uso: ejemplo <envío> <grupo> <artículo> <unidad> <cantidad> <empresa> <tipo albarán> <nº albarán> <ruta pdf>");
                return 2;
            }
            var cadena = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["dalrazo"].ConnectionString);
            using (var conexion = new NpgsqlConnection(cadena.ConnectionString))
            {
                conexion.Open();
                using (var transaccion = conexion.BeginTransaction())
                {
                    ControladorImpresion.Predeterminado = ControladorImpresion.Obtener(cadena.Username, cadena.Password, cadena.Database);

                    Ejecutar(transaccion, "Envío", () => Ggmenvio_pkg.DESCRIP(transaccion, args[0]));
                    Ejecutar(transaccion, "Conversión", () =>
                    {
                        var conversor = Conversor.Obtener(transaccion, args[1], args[2], args[3], "PRESEN");
                        var visual = conversor.ConvertirAVisual(Decimal.Parse(args[4], CultureInfo.InvariantCulture));
                        return String.Format(CultureInfo.InvariantCulture, "{0} {1} -> {2:0.####} visual -> {3:0.####} {1}", args[4], args[3], visual, conversor.ConvertirVisual(visual));
                    });
                    Ejecutar(transaccion, "Albarán", () => ControladorImpresion.Predeterminado(transaccion)
                        .ImprimirAlbaran(transaccion, "NORMAL", args[1], args[5], args[6], Int32.Parse(args[7]), new DestinoPdf(Path.GetFullPath(args[8]))));
                }
            }
            return 0;
        }

        /// <summary>
        /// Cada llamada va en su propio punto de guardado: en PostgreSQL un error invalida la transacción hasta deshacerlo.
        /// </summary>
        private static void Ejecutar(NpgsqlTransaction p_transaccion, String p_llamada, Func<Object> p_funcion)
        {
            p_transaccion.Save(p_llamada);
            try
            {
                Console.WriteLine("{0}: {1}", p_llamada, p_funcion());
            }
            catch (Exception e)
            {
                p_transaccion.Rollback(p_llamada);
                Console.WriteLine("{0}: error: {1}", p_llamada, e.Message);
            }
        }
    }
}
