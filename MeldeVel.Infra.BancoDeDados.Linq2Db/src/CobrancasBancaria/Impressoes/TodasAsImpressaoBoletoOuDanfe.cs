using System.Diagnostics;
using System.Runtime.InteropServices;
using MeldeVel.Dominio.CobrancaBancaria.Impressoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Impressoes;

/// <summary>
/// Sends slips, the invoice report and DANFEs (PDF) to a printer through the operating system's
/// print spooler: the "printto" verb on Windows, lp elsewhere.
/// </summary>
public class TodasAsImpressaoBoletoOuDanfe : ITodasAsImpressaoBoletoOuDanfe
{
    /// <summary>
    /// The invoice report first, then each slip, then each DANFE, each the number of copies asked
    /// for (at least one).
    /// </summary>
    public void Imprimir(ImpressaoParametro parametro)
    {
        var temporarios = new List<string>();
        try
        {
            if (parametro.RelatorioImpressao is not null)
                ImprimirArquivo(parametro.Impressora, Gravar(parametro.RelatorioImpressao, temporarios), parametro.NumeroCopiaBoletos);

            foreach (var boleto in parametro.BoletosImagem ?? new List<MemoryStream>())
                ImprimirArquivo(parametro.Impressora, Gravar(boleto, temporarios), parametro.NumeroCopiaBoletos);

            foreach (var danfe in (parametro.NomesDosDanfes ?? new List<string>()).Where(File.Exists))
                ImprimirArquivo(parametro.Impressora, danfe, parametro.NumeroCopiaDanfe);
        }
        finally
        {
            temporarios.ForEach(File.Delete);
        }
    }

    /// <summary>
    /// Prints each existing file the number of copies asked for, removing it afterwards when asked.
    /// </summary>
    public void ImprimirArquivos(ImpressaoParametro parametro)
    {
        foreach (var arquivo in (parametro.Arquivos ?? new List<string>()).Where(File.Exists))
        {
            ImprimirArquivo(parametro.Impressora, arquivo, parametro.NumeroCopiaArquivos);
            if (parametro.ApagarArquivos) File.Delete(arquivo);
        }
    }

    private static string Gravar(MemoryStream conteudo, List<string> temporarios)
    {
        var caminho = Path.Combine(Path.GetTempPath(), $"impressao_{Guid.NewGuid():N}.pdf");
        File.WriteAllBytes(caminho, conteudo.ToArray());
        temporarios.Add(caminho);
        return caminho;
    }

    private static void ImprimirArquivo(string impressora, string arquivo, int copias)
    {
        var vezes = Math.Max(copias, 1);
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            for (var copia = 0; copia < vezes; copia++)
            {
                using var processo = Process.Start(new ProcessStartInfo(arquivo)
                {
                    Verb = string.IsNullOrWhiteSpace(impressora) ? "print" : "printto",
                    Arguments = string.IsNullOrWhiteSpace(impressora) ? string.Empty : $"\"{impressora}\"",
                    UseShellExecute = true,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                });
                processo?.WaitForExit(60000);
            }
            return;
        }

        var destino = string.IsNullOrWhiteSpace(impressora) ? string.Empty : $"-d \"{impressora}\" ";
        using var lp = Process.Start(new ProcessStartInfo("lp", $"{destino}-n {vezes} \"{arquivo}\"")
        {
            UseShellExecute = false,
            RedirectStandardError = true,
            CreateNoWindow = true
        });
        lp.WaitForExit();
        if (lp.ExitCode != 0)
            throw new InvalidOperationException($"Falha ao imprimir {Path.GetFileName(arquivo)}: {lp.StandardError.ReadToEnd()}");
    }
}
