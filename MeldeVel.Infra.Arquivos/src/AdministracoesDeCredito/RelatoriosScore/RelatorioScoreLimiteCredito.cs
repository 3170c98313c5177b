namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// The credit limit suggested for the party.
    /// </summary>
    public class RelatorioScoreLimiteCredito
    {
        public decimal ScoreLimiteCredito { get; set; }
        public string MensagemLimiteCredito { get; set; }
    }
}
