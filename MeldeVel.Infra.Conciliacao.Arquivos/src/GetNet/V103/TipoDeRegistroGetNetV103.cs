/*
 * Holds eight one-character record-type codes as const strings: 0 through 6, plus 9 for the
 * trailer. Because they are const, they compile into callers and can serve as switch case labels.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V103
{
    public class TipoDeRegistroGetNetV103
    {
        public const string TipoDeRegistroHeader = "0";
        public const string TipoDeRegistroResumoVenda = "1";
        public const string TipoDeRegistroComprovanteVenda = "2";
        public const string TipoDeRegistroAjuste = "3";
        public const string TipoDeRegistroAntecipacao = "4";
        public const string TipoDeRegistroOperacaDeGravame = "5";
        public const string TipoDeRegistroRecebiveisOperacaoGravame = "6";
        public const string TipoDeRegistroTrailer = "9";
    }
}
