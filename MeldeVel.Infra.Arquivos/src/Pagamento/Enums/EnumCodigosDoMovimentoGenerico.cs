/*
 * Bank-neutral movement codes; InclusaoDePagamento is -1, so the default zero value is
 * AutorizaAgendamento, not inclusion.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumCodigosDoMovimentoGenerico
    {
        InclusaoDePagamento = -1,
        AutorizaAgendamento = 0,
        DesautorizaAgendamento = 1,
        ReAutorizarAgendamento = 2,
        InclusaoDePagamentoPendente = 3,
        ExclusaoDePagamento = 4
    }
}
