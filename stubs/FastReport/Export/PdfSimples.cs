// Part of the FastReport stand-in: writes text lines into a minimal PDF (Helvetica, no images), each
// broken to the page's width.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace FastReport.Export.Pdf
{
    /// <summary>
    /// Writes Helvetica text pages. Millimetres become points, and lines wrap to a column count
    /// estimated from the font size (at least 20). The wrapped lines are grouped into pages by line
    /// spacing. Then the catalog, page tree, font, page and content objects are written with a
    /// cross-reference table. At least one page is always written, even when there are no lines.
    /// </summary>
    internal static class PdfSimples
    {
        private const float PontosPorMilimetro = 72f / 25.4f;

        public static byte[] Gere(IList<string> linhas, float larguraMm, float alturaMm, float margemEsquerdaMm, float margemTopoMm, float tamanhoDaFonte)
        {
            float largura = larguraMm * PontosPorMilimetro, altura = alturaMm * PontosPorMilimetro;
            float x = margemEsquerdaMm * PontosPorMilimetro, topo = altura - margemTopoMm * PontosPorMilimetro - tamanhoDaFonte;
            var entrelinha = tamanhoDaFonte * 1.2f;
            var linhasPorPagina = System.Math.Max(1, (int)((topo - margemTopoMm * PontosPorMilimetro) / entrelinha));
            var colunas = System.Math.Max(20, (int)((largura - 2 * x) / (tamanhoDaFonte * 0.56f)));
            linhas = linhas.SelectMany(l => Quebre(l, colunas)).ToList();
            var paginas = linhas.Count == 0
                ? new List<List<string>> { new List<string>() }
                : linhas.Select((l, i) => new { l, i }).GroupBy(p => p.i / linhasPorPagina).Select(g => g.Select(p => p.l).ToList()).ToList();

            var objetos = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", paginas.Select((p, i) => $"{4 + i * 2} 0 R")) + $"] /Count {paginas.Count} >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            foreach (var pagina in paginas)
            {
                var conteudo = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "BT /F1 {0} Tf {1} TL {2} {3} Td\n", tamanhoDaFonte, entrelinha, x, topo));
                foreach (var linha in pagina)
                    conteudo.Append('(').Append(linha.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                conteudo.Append("ET");
                objetos.Add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>",
                    largura, altura, objetos.Count + 2));
                objetos.Add($"<< /Length {Latin1.GetByteCount(conteudo.ToString())} >>\nstream\n{conteudo}\nendstream");
            }

            var pdf = new MemoryStream();
            var deslocamentos = new List<long>();
            Escreva(pdf, "%PDF-1.4\n");
            for (var i = 0; i < objetos.Count; i++)
            {
                deslocamentos.Add(pdf.Length);
                Escreva(pdf, $"{i + 1} 0 obj\n{objetos[i]}\nendobj\n");
            }
            var inicioDaTabela = pdf.Length;
            Escreva(pdf, $"xref\n0 {objetos.Count + 1}\n0000000000 65535 f \n" + string.Concat(deslocamentos.Select(d => $"{d:0000000000} 00000 n \n")));
            Escreva(pdf, $"trailer\n<< /Size {objetos.Count + 1} /Root 1 0 R >>\nstartxref\n{inicioDaTabela}\n%%EOF\n");
            return pdf.ToArray();
        }

        /// <summary>
        /// Breaks a line at the last space that fits in the page's width (at the width when none
        /// does), so that no text runs off the page.
        /// </summary>
        private static IEnumerable<string> Quebre(string linha, int colunas)
        {
            while (linha.Length > colunas)
            {
                var corte = linha.LastIndexOf(' ', colunas);
                if (corte <= 0) corte = colunas;
                yield return linha.Substring(0, corte);
                linha = linha.Substring(corte).TrimStart();
            }
            yield return linha;
        }

        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        private static void Escreva(Stream destino, string texto)
        {
            var bytes = Latin1.GetBytes(texto);
            destino.Write(bytes, 0, bytes.Length);
        }
    }
}
