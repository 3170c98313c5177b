/*
 * Lists the three account-type strings, payment, savings and current, as constants for the Pix
 * automático API.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixAutomaticoV10
{
    public class TipoContaItauPixAutomaticoV10
    {
        public const string ContaPagamento = "PAGAMENTO";
        public const string ContaPoupanca = "POUPANCA";
        public const string ContaCorrente = "CORRENTE";
    }
}
