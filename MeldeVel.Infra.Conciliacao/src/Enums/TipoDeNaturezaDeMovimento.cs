/*
 * Single-letter codes for a debit or credit movement nature, each paired with its Portuguese
 * display text.
 */
namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums
{
    public static class TipoDeNaturezaDeMovimento
    {
        public static readonly string NATUREZA_DEBITO = "D";
        public static readonly string DESCRICAO_NATUREZA_DEBITO = "Débito";
        public static readonly string NATUREZA_CREDITO = "C";
        public static readonly string DESCRICAO_NATUREZA_CREDITO = "Crédito";
    }
}
