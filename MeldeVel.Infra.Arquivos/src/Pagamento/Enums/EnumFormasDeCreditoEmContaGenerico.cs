/*
 * Credit destination: current account, the zero default, or savings account.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumFormasDeCreditoEmContaGenerico
    {
        CreditoEmContaCorrente = 0,
        CreditoEmContaPoupanca = 1
    }
}
