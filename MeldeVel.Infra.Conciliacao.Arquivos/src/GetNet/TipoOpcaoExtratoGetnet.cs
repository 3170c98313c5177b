/*
 * Pairs each GetNet statement layout code with its display text. Every pair is a compile-time
 * constant, so a changed value reaches other assemblies only after they are recompiled.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet
{
    public static class TipoOpcaoExtratoGetNet
    {
        public const string ExtratoEletronicoGetnetV8 = "V8.0";
        public const string DescricaoExtratoEletronicoGetnetV8 = "Extrato Eletrônico GetNet V8.0";

        /// <summary>
        /// The codes do not share one format: V8 is "V8.0" while the later ones begin with "V.", so
        /// no single pattern builds a code from a version number.
        /// </summary>
        public const string ExtratoEletronicoGetnetV10 = "V.10";
        public const string DescricaoExtratoEletronicoGetnetV10 = "Extrato Eletrônico GetNet V.10";

        public const string ExtratoEletronicoGetnetV101 = "V.10.1";
        public const string DescricaoExtratoEletronicoGetnetV101 = "Extrato Eletrônico GetNet V.10.1";

        public const string ExtratoEletronicoGetnetV103 = "V.10.3";
        public const string DescricaoExtratoEletronicoGetnetV103 = "Extrato Eletrônico GetNet V.10.3";
    }
}
