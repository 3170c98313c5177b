namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// One slice of the payment punctuality chart: its label, with the percentage, and value.
    /// </summary>
    public class RelatorioScorePontualidadePagamentos
    {
        public string Nome { get; set; }
        public decimal Valor { get; set; }
    }
}
