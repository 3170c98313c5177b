namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// One slice of the active contracts chart: its label, with the percentage, and value.
    /// </summary>
    public class RelatorioScoreContratosAtivos
    {
        public string Nome { get; set; }
        public decimal Valor { get; set; }
    }
}
