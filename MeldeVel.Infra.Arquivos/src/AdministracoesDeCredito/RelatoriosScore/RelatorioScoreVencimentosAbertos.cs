namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// One slice of the open maturities chart: its label, with the percentage, and value.
    /// </summary>
    public class RelatorioScoreVencimentosAbertos
    {
        public string Nome { get; set; }
        public decimal Valor { get; set; }
    }
}
