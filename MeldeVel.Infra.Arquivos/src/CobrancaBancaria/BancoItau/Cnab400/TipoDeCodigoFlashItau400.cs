/*
 * Holds three three-letter string constants, named as Flash code types.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400
{
    public class TipoDeCodigoFlashItau400
    {
        public const string Flash_LUT = "LUT";
        public const string Flash_NPK = "NPK";
        public const string Flash_KWH = "KWH";
    }
}
