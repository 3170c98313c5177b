/*
 * Carries one statement processing request or result. It holds the processed statements and their
 * lines, description text for the entry and operation types, the bank, an uploaded file's name and
 * contents, the configuration id, and the import origin.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;

namespace TortaRia.Web.API.ViewModels.ConciliacaoBancaria.Processamento
{
    public class ExtratoProcessamentoDto
    {
        public int Id { get; set; }
        public List<ExtratoProcessamento> ExtratosProcessamento { get; set; }
        public List<ExtratoProcessamentoLinha> ExtratosProcessamentoLinhas { get; set; }
        public string TipoLancamentoDescricao { get; set; }
        public string TipoOperacaoDescricao { get; set; }
        public string Banco { get; set; }
        public string NomeArquivo { get; set; }
        public string ConteudoArquivo { get; set; }
        public int ConfiguracaoExtratoId { get; set; }
        /// <summary>
        /// Stays at the default value of its type unless a caller sets it.
        /// </summary>
        public OrigemDeImportacaoDeExtratoApi OrigemDeImportacao { get; set; }


        /// <summary>
        /// Only the two lists are created here, so they start empty while every string starts null
        /// and both ints start at 0.
        /// </summary>
        public ExtratoProcessamentoDto()
        {
            ExtratosProcessamento = new List<ExtratoProcessamento>();
            ExtratosProcessamentoLinhas= new List<ExtratoProcessamentoLinha>();
        }
    }
}
