namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// A revenue estimate band in the score report; values in thousands.
    /// </summary>
    public class RelatorioScoreFaturamentoPositivo
    {
        public int Score { get; set; }
        public string Modelo { get; set; }
        public decimal ValorEmMilhares { get; set; }
        public int PontuacaoDe { get; set; }
        public int PontuacaoAte { get; set; }
    }
}
