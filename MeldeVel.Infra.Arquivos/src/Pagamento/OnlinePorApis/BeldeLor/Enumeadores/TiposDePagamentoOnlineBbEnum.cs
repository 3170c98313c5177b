namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.Enumeadores
{
    /// <summary>
    /// BeldeLor payment type codes start at 126; no zero member exists.
    /// </summary>
    public enum TiposDePagamentoOnlineBbEnum
    {
        PagamentoFornecedores = 126,
        PagamentoSalario = 127,
        PagamentosDiversos = 128
    }
}
