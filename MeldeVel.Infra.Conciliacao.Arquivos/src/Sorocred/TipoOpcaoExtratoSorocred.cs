/*
 * Holds the one Sorocred layout, code "SC2C", whose description covers sale and payment in a
 * single statement.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Sorocred
{
    public static class TipoOpcaoExtratoSorocred
    {
        public const string ExtratoEletronicoSorocredV2C     = "SC2C";
        public const string DescricaoExtratoEletronicoSorocredV2C     = "Extrato Eletrônico Venda e Pagamento V2c - Sorocred";
    }
}
