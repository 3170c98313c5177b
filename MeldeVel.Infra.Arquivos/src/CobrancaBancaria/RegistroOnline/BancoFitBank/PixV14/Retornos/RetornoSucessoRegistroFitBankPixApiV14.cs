/*
 * Registration reply: Success as text, an int DocumentNumber, a Message and a nested QRCodeInfo
 * whose only field is HashCode.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.PixV14.Retornos
{
    public class RetornoSucessoRegistroFitBankPixApiV14
    {
        public string Success { get; set; }
        public int DocumentNumber { get; set; }
        public string Message { get; set; }
        public QRCodeInfo QRCodeInfo { get; set; }
        public string JsonRetorno { get; set; }
    }

    public class QRCodeInfo
    {
        public string HashCode { get; set; }
    }
}
