/*
 * Defines the record-type and event codes of PagSeguro reconciliation files as string constants,
 * so parsers compare raw field text rather than numbers.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro
{
    /// <summary>
    /// Single-character codes found in the first column of each line; the trailer record reads this
    /// code into a one-character field.
    /// </summary>
    public class PagSeguroTipoDeRegistro
    {
        public const string TipoDeRegistroHeader = "0";
        public const string TipoDeRegistroDetalhe = "1";
        public const string TipoDeRegistroSaldo = "2";
        public const string TipoDeRegistroSplit = "3";
        public const string TipoDeRegistroCashout = "4";
        public const string TipoDeRegistroTrailerDoArquivo = "9";
    }

    /// <summary>
    /// Codes are two-digit, zero-padded strings, so a comparison with "1" instead of "01" does not
    /// match; there is no constant for 13.
    /// </summary>
    public class TipoDeEventoPagSeguro
    {
        public const string VendaouPagamento = "01";
        public const string AjusteACredito = "02";
        public const string AjusteADebito = "03";
        public const string Saque = "04";
        public const string Chargeback = "05";
        public const string Cancelamento = "06";
        public const string SaldoInicial = "07";
        public const string SaldoFinal = "08";
        public const string AberturaDisputa = "09";
        public const string EncerramentoDisputa = "10";
        public const string AberturaPreChargeback = "11";
        public const string EncerramentoPreChargeback = "12";
        public const string AgendamentoSaqueCip = "14";
        public const string SaqueAprovadoCip = "15";
        public const string RemuneraçãodeConta = "16";
    }
}
