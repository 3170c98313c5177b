/*
 * Nenhum is -1 and the remaining members count up from 0, so a default-initialized value is
 * Cheque, not Nenhum.
 */
namespace MeldeVel.Dominio.FormasDePagamento
{
    public enum MeiosDaFormaDePagamento
    {
        Nenhum = -1,

        Cheque,

        Transferencia,

        Boleto
    }
}
