/*
 * Holds the one Zoop statement layout code, "V1.4.5", and its display text as compile-time
 * constants.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop
{
    public static class TipoOpcaoExtratoZoop
    {
        public const string ExtratoEletronicoZoopV1         = "V1.4.5";
        public const string DescricaoExtratoEletronicoZoopV1 = "Extrato Eletrônico Zoop V1.4.5";
    }
}
