namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV20.Retornos
{
    /// <summary>
    /// Registration reply: barcode, digitable line and the Pix data of the slip.
    /// </summary>
    public class RetornoSucessoRegistroSantander
    {
        public string BarCode { get; set; }
        public string DigitableLine { get; set; }
        public string QrCodePix { get; set; }
        public string QrCodeUrl { get; set; }
        public string TxId { get; set; }
    }
}
