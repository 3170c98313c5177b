/*
 * Account-type codes as static string fields that can be reassigned.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg
{
    public class TiposDeContaBtgV14
    {
        public static string ContaCorrente = "CC";
        public static string ContaPoupanca = "PP";
        public static string ContaPagamento = "CP";
    }
}
