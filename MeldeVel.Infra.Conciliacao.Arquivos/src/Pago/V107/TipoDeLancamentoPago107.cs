/*
 * Entry-type codes as strings; RetornoPagoV107 classifies a trimmed "1" as operational and every
 * other value as financial.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Pago.V107
{
    public class TipoDeLancamentoPago107
    {
        public const string TipoLancamentoPrevisao = "1";
        public const string TipoLancamentoLiquidacao = "2";
        public const string TipoLancamentoLiquidacaoAntecipaca = "3";
    }
}
