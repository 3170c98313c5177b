/*
 * Holds one layout code and its display text for Equals statement files, as compile-time string
 * constants.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Equals
{
    public static class TipoOpcaoExtratoEquals
    {
        public const string ExtratoEletronicoEqualsV41 = "V4.1";
        public const string DescricaoExtratoEletronicoEqualsV41 = "Layout de Movimentação Financeira V4,1";
    }
}
