/*
 * Payment-type codes as static string fields, one for each payment kind the code names: several
 * Pix forms, bank slip, utilities, TED and DARF.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg
{
    public class TiposDePagamentoOnlineBtgV14
    {
        public static string PixQrCode = "PIX_QR_CODE";
        public static string BankSlip = "BANKSLIP";
        public static string Utilities = "UTILITIES";
        public static string Ted = "TED";
        public static string PixKey = "PIX_KEY";
        public static string PixManual = "PIX_MANUAL";
        public static string Darf = "DARF";
        public static string PixReversal = "PIX_REVERSAL";
    }
}
