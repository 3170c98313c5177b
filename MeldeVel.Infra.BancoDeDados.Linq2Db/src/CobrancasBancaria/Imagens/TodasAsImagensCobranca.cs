/*
 * Both methods return the same folder, Bancos\Imagens under the directory of the running
 * executable, and the arquivoId argument does not change the result.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Imagens;

public class TodasAsImagensCobranca : ITodasAsImagensCobranca
{
    public string ObterCaminhoDasImagens()
    {
        return ObterCaminhoDasImagensPadrao();
    }

    public string ExtrairImagensCustomizadasERetornarCaminho(int arquivoId)
    {
        return ObterCaminhoDasImagensPadrao();
    }

    private static string ObterCaminhoDasImagensPadrao()
    {
        // When MainModule or its FileName is null, the empty fallback makes the directory empty
        // and the combined path becomes the relative Bancos\Imagens.
        var nomeDoArquivoDaAplicacao = System.Diagnostics.Process.GetCurrentProcess().MainModule?.FileName ?? "";
        var diretorioDaAplicacao = Path.GetDirectoryName(nomeDoArquivoDaAplicacao) ?? string.Empty;
        // The backslash separator is written into the literal rather than taken from
        // Path.DirectorySeparatorChar.
        const string caminhoDasImagens = "Bancos\\Imagens";
        return Path.Combine(diretorioDaAplicacao, caminhoDasImagens);
    }
}
