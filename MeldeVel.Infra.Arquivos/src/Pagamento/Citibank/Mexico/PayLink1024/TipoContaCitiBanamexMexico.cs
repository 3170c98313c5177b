/*
 * Two-digit account type codes, written as strings so they fit two-character fixed-width fields as
 * they are.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Mexico.PayLink1024
{
    public class TipoContaCitiBanamexMexico
    {
        public const string ContaCorrente = "01";
        public const string ContaPoupanca = "02";
        public const string ContaDebito = "03";
        public const string ContaCredito = "04";
        public const string ContaClabe = "05";
    }
}
