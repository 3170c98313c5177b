/*
 * Holds the fixed parameter names for the split settings of the Sicredi API; the registration
 * descriptor uses them as the Nome of its default ParametroApi entries.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10
{
    public class ParametrosSplitSicrediApiV1
    {
        public const string RepasseAutomaticoSplit = "repasseAutomaticoSplit";
        public const string TipoValorRateio = "tipoValorRateio";
        public const string RegraRateio = "regraRateio";
        public const string ValorPercentualRateio = "valorPercentualRateio";
        public const string ContaDestinataria = "contaDestinataria";
        public const string AgenciaDestinataria = "AgenciaDestinataria";
        public const string DiasParaRateio = "diasParaRateio";
    }
}
