/*
 * Integer codes for the CNAB240 payment type, from dividends (10) to miscellaneous (98).
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.CNAB240
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to this assembly; every value has two
    /// digits, so none needs padding for a two-digit field.
    /// </summary>
    class TipoDePagamento
    {
        public const int DIVIDENDOS = 10;
        public const int DEBENTURES = 15;
        public const int FORNECEDORES = 20;
        public const int TRIBUTOS = 22;
        public const int SALARIOS = 30;
        public const int FUNDOS_DE_INVESTIMENTO = 40;
        public const int SINISTROS_DE_SEGUROS = 50;
        public const int DESPESAS_VIAJANTE_EM_TRANSITO = 60;
        public const int REPRESENTES_AUTORIZADOS = 80;
        public const int BENEFICIOS = 90;
        public const int DIVERSOS = 98;
    }
}
