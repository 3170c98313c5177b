/*
 * Address kinds, each with Portuguese Description text. Zero is NaoInformado, so an unset field
 * reads as not informed.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.TiposDeEndereco
{
    public enum TipoDeEnderecoEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Pagamento")]
        Pagamento = 1,
        [Description("Entrega")]
        Entrega = 2,
        [Description("Fiscal")]
        Fiscal = 3
    }
}
