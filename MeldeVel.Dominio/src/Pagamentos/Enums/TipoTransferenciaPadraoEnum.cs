/*
 * Default transfer types with Description texts; NaoConfigurado is 0, and Doc, listed last, has
 * value 3.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Enums
{
    public enum TipoTransferenciaPadraoEnum
    {
        [Description("Não Configurado")]
        NaoConfigurado,
        [Description("Transferência/TED")]
        Ted,
        [Description("PIX")]
        Pix, 
        [Description("Transferência/DOC")]
        Doc, 
    }
}
