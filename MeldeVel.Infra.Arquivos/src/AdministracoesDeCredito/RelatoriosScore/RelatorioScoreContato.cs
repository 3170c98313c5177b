namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// A contact of the party in the score report.
    /// </summary>
    public class RelatorioScoreContato
    {
        public int ScoreCodigo { get; set; }
        public string Telefone { get; set; }
        public string Emails { get; set; }
        public int TipoContato { get; set; }
        public bool NaoPertube { get; set; }
        public bool WhatsApp { get; set; }
    }
}
