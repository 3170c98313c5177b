/*
 * First-character codes of PAGO record lines; RetornoPagoV107 reads "0" as header, "9" as trailer,
 * and "1" to "4" as transaction lines.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Pago.V107
{
    public class TipoDeRegistroPago107
    {
        public const string TipoDeRegistroHeader = "0";
        public const string TipoDeRegistroTransacao = "1";
        public const string TipoDeRegistroCancelamento = "2";
        public const string TipoDeRegistroAjuste = "3";
        public const string TipoDeRegistroPagamento = "4";
        public const string TipoDeRegistroTrailer = "9";
    }
}
