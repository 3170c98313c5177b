/*
 * One positive billing score entry: a score, its model name, an amount in thousands and a score
 * range.
 */
namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoScoreFaturamentoPositivo
    {
        public int Score { get; set; }
        public string Modelo { get; set; }
        public decimal ValorEmMilhares { get; set; }
        public int PontuacaoDe { get; set; }
        public int PontuacaoAte { get; set; }
    }
}
