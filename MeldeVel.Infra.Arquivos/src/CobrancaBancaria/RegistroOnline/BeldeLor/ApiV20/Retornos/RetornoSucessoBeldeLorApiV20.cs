namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20.Retornos
{
    /// <summary>
    /// Registration reply: title number, typeable line and, when asked for, the Pix QR code.
    /// </summary>
    public class RetornoSucessoBeldeLorApiV20
    {
        public string numero { get; set; }
        public int numeroCarteira { get; set; }
        public int numeroVariacaoCarteira { get; set; }
        public string codigoCliente { get; set; }
        public string linhaDigitavel { get; set; }
        public string codigoBarraNumerico { get; set; }
        public QrCodeBeldeLorApiV20 qrCode { get; set; } = new QrCodeBeldeLorApiV20();
    }

    public class QrCodeBeldeLorApiV20
    {
        public string url { get; set; }
        public string txId { get; set; }
        public string emv { get; set; }
    }
}
