namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// One slice of the active commitments chart: its label, with the percentage, and value.
    /// </summary>
    public class RelatorioScoreCompromissosAtivos
    {
        public string Nome { get; set; }
        public decimal Valor { get; set; }
    }
}
