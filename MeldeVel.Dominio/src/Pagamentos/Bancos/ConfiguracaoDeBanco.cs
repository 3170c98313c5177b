/*
 * Holds one bank's payment settings: TED minimum and DOC maximum values, a DOC/TED purpose code,
 * how multiple occurrences are handled, and the bank's lists of return occurrences and DOC/TED
 * purposes.
 */
namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    public class ConfiguracaoDeBanco
    {
        public string CodigoDoBanco { get; set; }

        public decimal ValorMinimoDoTed { get; set; }

        public decimal ValorMaximoDoDoc { get; set; }

        public string FinalidadeDocOuTed { get; set; }

        public TiposDeMultiplasOcorrencias MultiplasOcorrencias { get; set; }

        public System.Collections.Generic.List<OcorrenciaDeRetorno> Ocorrencias { get; set; }

        public System.Collections.Generic.List<FinalidadeDocOuTed> Finalidades { get; set; }

        public bool FoiEditado { get; set; }

        public string BancoDescricao { get; set; }
    }
}
