/*
 * Boleto delivery codes as strings: the digits 1 to 4 cover distribution, e-mail and SMS, and the
 * letters P and Q cover Pix QR-code registration.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public static class TipoEnvioBoleto
    {
        public const string BancoDistribui = "1";
        public const string ClienteDistribui = "2";
        public const string BancoEnviaEmail = "3";
        public const string BancoEnviaSms = "4";
        public const string BancoRegistraQrCodePix = "P";
        public const string BancoRegistraDistribuiBoletoQrCodePix = "Q";
    }
}
