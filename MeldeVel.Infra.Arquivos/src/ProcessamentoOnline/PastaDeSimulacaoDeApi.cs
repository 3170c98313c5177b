/*
 * Treats a folder as a queue of prepared JSON replies for the API simulation. Obter derives the
 * folder path from a return directory. RetirarProximoRetorno takes the first *.json file by name,
 * reads it and moves it into a Processados subfolder with a timestamp prefix. Because the
 * top-level search never finds a moved file again, each file answers exactly one call.
 */
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    /// <summary>
    /// Convenção de pastas usadas pela simulação de API.
    /// A pasta de simulação fica dentro do diretório de retorno: <c>{diretorioDeRetorno}/Simulacao</c>.
    /// Os arquivos JSON dessa pasta são usados um por chamada, em ordem de nome.
    /// </summary>
    public static class PastaDeSimulacaoDeApi
    {
        public const string NomeDaPasta = "Simulacao";
        public const string NomeDaPastaDeProcessados = "Processados";
        private const string FiltroDeRetornos = "*.json";
        private const string FormatoDoPrefixoDeProcessado = "yyyyMMddHHmmssfff";

        /// <summary>
        /// Null, empty or whitespace input returns null, and RetirarProximoRetorno also treats null
        /// as "no folder".
        /// </summary>
        public static string Obter(string diretorioDeRetorno)
        {
            if (string.IsNullOrWhiteSpace(diretorioDeRetorno))
                return null;

            return Path.Combine(diretorioDeRetorno, NomeDaPasta);
        }

        /// <summary>
        /// Retira o próximo retorno da pasta: lê o primeiro arquivo por nome e o move para a
        /// pasta "Processados", com o prefixo <c>AAAAMMDDHHmmssfff</c>, para que seja consumido
        /// somente uma vez.
        /// </summary>
        public static string RetirarProximoRetorno(string pasta)
        {
            if (string.IsNullOrWhiteSpace(pasta) || !Directory.Exists(pasta))
                return null;

            // GetFiles searches only the top directory, so files already moved to Processados are
            // skipped. Sorting is ordinal and ignores case on the full path, so 01_a.json comes
            // before 02_b.json, but 10.json comes before 2.json.
            string arquivo = Directory
                .GetFiles(pasta, FiltroDeRetornos)
                .OrderBy(nome => nome, System.StringComparer.OrdinalIgnoreCase)
                .FirstOrDefault();

            if (arquivo == null)
                return null;

            // The content is read before the move. If the move fails, the file stays in place and
            // the call throws instead of returning the content.
            string conteudo = File.ReadAllText(arquivo);
            MoverParaProcessados(arquivo, pasta);
            return conteudo;
        }

        private static void MoverParaProcessados(string arquivo, string pasta)
        {
            string processados = Path.Combine(pasta, NomeDaPastaDeProcessados);
            Directory.CreateDirectory(processados);

            // The millisecond timestamp keeps repeated file names from colliding in most cases. If
            // the target name already exists, File.Move throws.
            string nomeDoArquivo = System.DateTime.Now.ToString(FormatoDoPrefixoDeProcessado) + "_" + Path.GetFileName(arquivo);
            File.Move(arquivo, Path.Combine(processados, nomeDoArquivo));
        }
    }
}
