/*
 * Identifies the credit-bureau institution of an agreement; the agreement validator requires a
 * layout or online API only for Serasa.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Enums
{
    public enum EntidadeAdminEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Assertiva")]
        Assertiva = 1,

        [Description("Serasa")]
        Serasa = 2,

        [Description("SPC Brasil")]
        SpcBrasil = 3
    }
}
