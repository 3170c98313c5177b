/*
 * Slip issuance modes: 1, the bank issues and registers; 2, the bank only registers.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis
{
    public enum TipoEmissaoPapeletaDeCobrancaFinaxis
    {
        BancoEmiteERegistra                 = 1,
        BancoRegistraEmissaoPorOutrosMeios  = 2,
    }
}
