using System.Collections.Generic;
using System.IO;
using System.Text;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletoAvulsos
{
    /// <summary>
    /// Reads the standalone slip import file into its lines; a malformed line makes the whole
    /// read fail.
    /// </summary>
    public class LeitorDeBoletoAvulsoImportacao : ILeitorDeBoletoAvulsoImportacao
    {
        public string NomeDoArquivo { get; set; }
        public List<BoletoAvulsoImportacao> BoletosAvulsoImportacao { get; set; } = new List<BoletoAvulsoImportacao>();

        public void LerArquivo(string nomeELocalDoArquivo)
        {
            var engine = new FileHelperEngine<BoletoAvulsoImportacao>(Encoding.UTF8);
            BoletosAvulsoImportacao = engine.ReadFileAsList(nomeELocalDoArquivo);
            NomeDoArquivo = Path.GetFileName(nomeELocalDoArquivo);
        }
    }
}
