/*
 * Tells how a credit return relates to a remittance. Because NaoDefinido is -1, an unset field
 * defaults to NaoVinculado, not to undefined.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    public enum TipoVinculoRemCreditoEnum
    {
        [Description("Não Definido")]
        NaoDefinido = -1,
        [Description("Não Vinculado")]
        NaoVinculado = 0,
        [Description("Vinculado")]
        Vinculado = 1,
        [Description("Retorno sem Remessa")]
        RetornoSemRemessa = 2,
        [Description("Remessa Recíproca")]
        RemessaReciproca = 3
    }
}
