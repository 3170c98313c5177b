/*
 * Pairs a payment Parametro with four combo option lists and a file content string, with no logic
 * of its own.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace TortaRia.Web.API.ViewModels.ParametrosGeraisPagamento
{
    public class ParametrosGeraisPagamentoDto
    {
        /// <summary>
        /// All four option lists start empty; Parametro and ConteudoArquivo stay null until
        /// assigned.
        /// </summary>
        public ParametrosGeraisPagamentoDto()
        {
            JurosPadrao = new List<DadosParaCombo>();
            ConsiderarMoeda = new List<DadosParaCombo>();
            TipoTransferencia = new List<DadosParaCombo>();
            EmailTipoEnvio = new List<DadosParaCombo>();
        }

        public Parametro Parametro { get; set; }
        public List<DadosParaCombo> JurosPadrao { get; set; }
        public List<DadosParaCombo> ConsiderarMoeda { get; set; }
        public List<DadosParaCombo> TipoTransferencia { get; set; }
        public List<DadosParaCombo> EmailTipoEnvio { get; set; }
        public string ConteudoArquivo { get; set; }
    }
}
