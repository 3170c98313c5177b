/*
 * Holds the status values as string constants; some are readable phrases and others are two-letter
 * codes, and both are compared exactly as written.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau
{
    public class TipoDeStatusItauApi
    {
        public const string EmAberto = "Em Aberto";
        public const string Liquidado = "Paga";
        public const string Baixado = "Baixada";
        public const string AguardandoPagamento = "AE";
        public const string Pago = "EF";
        public const string NaoPago = "NE";
        public const string Todos = "TD";
        public const string StatusAVencer = "A vencer";
    }
}
