namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao2
{
    /// <summary>
    /// Financial event types (Event.Type) that the reader tells apart. The acquirer's numeric
    /// codes were not found in its public documentation: the members are the ones the reader
    /// names, numbered in order.
    /// </summary>
    public enum TipoDeAjusteStoneEnum
    {
        AjusteAluguel,
        AjusteAluguelNovo,
        AjusteFinanceiro
    }
}
