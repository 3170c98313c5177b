/*
 * Holds a successful reply that carries Pix fields (txid, qrCode) and slip fields (linhaDigitavel,
 * codigoBarras, nossoNumero) side by side, all as strings.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10.Retornos
{
    public class RetornoSucessoBolePixSicrediApiV10
    {
        public string txid { get; set; }
        public string qrCode { get; set; }
        public string linhaDigitavel { get; set; }
        public string codigoBarras { get; set; }
        public string cooperativa { get; set; }
        public string posto { get; set; }
        public string nossoNumero { get; set; }
    }
}
