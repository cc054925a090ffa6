// Stand-in for the Oracle Reports server, its printers and the local Reports runtime (rwrun60).
// "--servidor PORT" answers GET /reports/rwservlet?key=value&... on 127.0.0.1; otherwise it runs
// once on key=value arguments. Either way it renders a one-page PDF that lists the report and its
// parameters (never userid, which holds the password) and sends it where destype says.
using System.Net;
using System.Text;

if (args.Length == 2 && args[0] == "--servidor")
{
    var oyente = new HttpListener();
    oyente.Prefixes.Add($"http://127.0.0.1:{args[1]}/reports/");
    oyente.Start();
    while (true)
    {
        var contexto = oyente.GetContext();
        var consulta = contexto.Request.QueryString;
        var (tipo, cuerpo) = Ejecutar(consulta.AllKeys.Where(k => k != null).Select(k => (k!, consulta[k] ?? "")).ToList());
        contexto.Response.ContentType = tipo;
        contexto.Response.OutputStream.Write(cuerpo);
        contexto.Response.Close();
    }
}
var (tipoUnico, cuerpoUnico) = Ejecutar(args.Select(a => a.Split('=', 2)).Select(p => (p[0], p.Length > 1 ? p[1] : "")).ToList());
(tipoUnico == "text/plain" ? Console.Error : Console.Out).Write(Encoding.UTF8.GetString(cuerpoUnico));
return tipoUnico == "text/plain" ? 1 : 0;

static (string, byte[]) Ejecutar(List<(string Clave, string Valor)> parametros)
{
    string Valor(string clave) => parametros.LastOrDefault(p => p.Clave.Equals(clave, StringComparison.OrdinalIgnoreCase)).Valor ?? "";
    var report = Valor("report");
    if (report == "")
        return ("text/plain", Encoding.UTF8.GetBytes("Error: no report name\n"));
    var pdf = Pdf(parametros.Where(p => !p.Clave.Equals("userid", StringComparison.OrdinalIgnoreCase)).Select(p => $"{p.Clave} = {p.Valor}"));
    string destino;
    switch (Valor("destype").ToLowerInvariant())
    {
        // Here desformat is ignored and the body is always this PDF, whereas Oracle Reports
        // renders in the format that desformat names.
        case "cache":
            return ("application/pdf", pdf);
        case "file":
            destino = Valor("desname");
            break;
        case "printer":
            // Printer jobs are only written as PDF files into a folder named after the printer,
            // whereas Oracle Reports sends the output to that printer.
            var cola = Path.Combine("/tmp/dalrazo-stubs/cola", Valor("desname"));
            Directory.CreateDirectory(cola);
            destino = Path.Combine(cola, $"{DateTime.Now:yyyyMMddHHmmssfffffff}.pdf");
            break;
        default:
            return ("text/plain", Encoding.UTF8.GetBytes($"Error: destype '{Valor("destype")}' not supported\n"));
    }
    File.WriteAllBytes(destino, pdf);
    return ("text/html", Encoding.UTF8.GetBytes($"<html><body>Report {report} sent to {destino}</body></html>\n"));
}

static byte[] Pdf(IEnumerable<string> lineas)
{
    var texto = "BT /F1 10 Tf 40 810 Td 14 TL" + string.Concat(lineas.Select(l =>
        " (" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '")) + " ET";
    var objetos = new[]
    {
        "<< /Type /Catalog /Pages 2 0 R >>",
        "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
        "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
        "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
        $"<< /Length {Encoding.Latin1.GetByteCount(texto)} >>\nstream\n{texto}\nendstream",
    };
    var pdf = new StringBuilder("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
    var posiciones = new List<int>();
    for (int i = 0; i < objetos.Length; i++)
    {
        posiciones.Add(pdf.Length);
        pdf.Append($"{i + 1} 0 obj\n{objetos[i]}\nendobj\n");
    }
    var xref = pdf.Length;
    pdf.Append($"xref\n0 {objetos.Length + 1}\n0000000000 65535 f \n");
    foreach (var posicion in posiciones)
        pdf.Append($"{posicion:D10} 00000 n \n");
    pdf.Append($"trailer\n<< /Size {objetos.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
    return Encoding.Latin1.GetBytes(pdf.ToString());
}
