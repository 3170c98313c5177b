/*
 * Remittance movement codes; note that the enum default 0 is AutorizaAgendamento, while payment
 * inclusion is -1.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public enum CodigoMovimentoRemessaEnum
    {
        InclusaoDePagamento = -1,
        AutorizaAgendamento = 0,
        DesautorizaAgendamento = 1,
        ReAutorizaAgendamento = 2,
    }
}
