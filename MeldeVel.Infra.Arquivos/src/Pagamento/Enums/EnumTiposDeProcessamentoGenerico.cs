/*
 * Kinds of processing outcome, contiguous 0 to 7, from collection and DDA tracking to
 * confirmations, inconsistencies and unpaid items.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumTiposDeProcessamentoGenerico
    {
        RastreamentoDeCobranca = 0,
        RastreamentoDda = 1,
        ChequeEstornado = 2,
        DocCompeDevolvido = 3,
        ConfirmacaoDeAgendamento = 4,
        Inconsistencia = 5,
        ConfirmacaoDePagamento = 6,
        PagamentoNaoEfetuado = 7
    }
}
