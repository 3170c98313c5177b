/*
 * Lists the two Safrapay statement layouts, V001.7 and V002.0, each as a code constant followed by
 * its display text. Both codes begin with "V" and keep three integer digits.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Safrapay
{
    public static class TipoOpcaoExtratoSafrapay
    {
        public const string ExtratoEletronicoSafrapayV0017              = "V001.7";
        public const string DescricaoExtratoEletronicoSafrapayV0017     = "Extrato Eletrônico Safrapay V001.7";

        public const string ExtratoEletronicoSafrapayV0020              = "V002.0";
        public const string DescricaoExtratoEletronicoSafrapayV0020     = "Extrato Eletrônico Safrapay V002.0";
    }
}
