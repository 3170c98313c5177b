namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// An economic activity (CNAE) of the company in the score report.
    /// </summary>
    public class RelatorioScoreAtividade
    {
        public int ScoreCodigo { get; set; }
        public string Cnae { get; set; }
        public bool Principal { get; set; }
        public string Descricao { get; set; }
        public string Grupo { get; set; }
    }
}
