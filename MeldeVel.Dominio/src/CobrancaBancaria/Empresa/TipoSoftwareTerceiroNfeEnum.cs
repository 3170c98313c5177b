/*
 * Lists the third-party NFe software options, each with a display description. Values are explicit
 * from 0 to 6, and Nenhum, value 0, is what an unset field of this enum holds.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public enum TipoSoftwareTerceiroNfeEnum
    {
        [Description("Não Definido")]
        Nenhum = 0,
        [Description("T1")]
        SoftwareTerceiroT1 = 1,
        [Description("ObtaVan NFe e NFSe")]
        SoftwareTerceiroObtaVanNFeNfse = 2,
        [Description("ObtaVan NFe ")]
        SoftwareTerceiroObtaVanNFe = 3,
        [Description("TechMaster")]
        TechMaster = 4,
        [Description("TOTVS RM")]
        TOTVS_RM = 5,
        [Description("GAssets")]
        GAssets = 6
    }
}
