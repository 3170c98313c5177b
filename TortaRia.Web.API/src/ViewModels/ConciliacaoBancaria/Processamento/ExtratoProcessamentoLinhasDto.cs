/*
 * Holds only the statement lines, with an id, a bank and the two type descriptions, as a narrower
 * version of ExtratoProcessamentoDto. The constructor creates the lines list empty.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;

namespace TortaRia.Web.API.ViewModels.ConciliacaoBancaria.Processamento
{
    public class ExtratoProcessamentoLinhasDto
    {
        public int Id { get; set; }
        public List<ExtratoProcessamentoLinha> ExtratosProcessamentoLinhas { get; set; }
        public string TipoLancamentoDescricao { get; set; }
        public string TipoOperacaoDescricao { get; set; }
        public string Banco { get; set; }

        public ExtratoProcessamentoLinhasDto()
        {
            ExtratosProcessamentoLinhas = new List<ExtratoProcessamentoLinha>();
        }
    }
}
