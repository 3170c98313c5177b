/*
 * Status texts the FitBank Pix API returns for a collection order. ObterStatusRetornoPix compares
 * them exactly, case-sensitive, to choose an internal boleto status, and unmatched texts become
 * NaoAlterar.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.PixV14
{
    public class StatusFitBankPixApiV14
    {
        public const string Criado = "Created";
        public const string EmAnalise = "Analysing";
        public const string Autorizado = "Authorized";
        public const string Registrado = "Registered";
        public const string Cancelado = "Canceled";
        public const string Pago = "Settled";
        public const string AguardandoPagamento = "AwaitingPayment";
        public const string Erro = "Error";
        public const string Estornado = "Canceled-Refund";
    }
}
