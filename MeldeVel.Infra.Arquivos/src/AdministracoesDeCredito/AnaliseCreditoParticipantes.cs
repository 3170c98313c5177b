/*
 * Plain data pairing a participation's document and name with one participant's document, name,
 * type, status and share percentage. It has no behaviour and no defaults beyond the language's
 * own.
 */
namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoParticipantes
    {
        public string DocumentoDaParticipacao { get; set; }
        public string DocumentoDoParticipante { get; set; }
        public string NomeDaParticipacao { get; set; }
        public string NomeDoParticipante { get; set; }
        public string TipoDoParticipante { get; set; }
        public decimal PercentualDeParticipacaoDoParticipante { get; set; }
        public bool IndicatorDeNegativo { get; set; }
        public string StatusDoParticipante { get; set; }
    }
}
