/*
 * Lists the LinxPay statement layout codes as string constants, each code followed by the display
 * text for that layout.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay
{
    public static class TipoOpcaoExtratoLinxPay
    {
        public const string ExtratoEletronicoLinxPayV16E = "001.6e";
        public const string DescricaoExtratoEletronicoLinxPayV16E = "Extrato Eletrônico LinxPay V1.6e";

        public const string ExtratoEletronicoLinxPayV17E = "001.7e";
        public const string DescricaoExtratoEletronicoLinxPayV17E = "Extrato Eletrônico LinxPay V1.7e";

        /// <summary>
        /// From V4.0 on, codes are zero-padded to three integer digits and two decimals, as in
        /// "004.02" for V4.02, while the 1.x codes end in a letter suffix.
        /// </summary>
        public const string ExtratoEletronicoLinxPayV40 = "004.00";
        public const string DescricaoExtratoEletronicoLinxPayV40 = "Extrato Eletrônico LinxPay V4.0";

        public const string ExtratoEletronicoLinxPayV402 = "004.02";
        public const string DescricaoExtratoEletronicoLinxPayV402 = "Extrato Eletrônico LinxPay V4.02";
    }
}
