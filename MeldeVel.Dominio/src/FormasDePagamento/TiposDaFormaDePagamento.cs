/*
 * Nenhum is -1 and Pagamento is 0, so a default-initialized value is Pagamento, not Nenhum.
 */
namespace MeldeVel.Dominio.FormasDePagamento
{
    public enum TiposDaFormaDePagamento
    {
        Nenhum = -1,

        Pagamento,

        Recebimento
    }
}
