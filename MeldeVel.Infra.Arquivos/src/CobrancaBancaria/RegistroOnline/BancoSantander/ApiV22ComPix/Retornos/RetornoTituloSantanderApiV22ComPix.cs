namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV22ComPix.Retornos
{
    /// <summary>
    /// Reply of the registration or query of a slip: the situation ("00" is a registered title),
    /// the bank's messages and the title's numbers, with the Pix QR code and its address.
    /// </summary>
    public class RetornoTituloSantanderApiV22ComPix
    {
        private const string TituloRegistradoComSucesso = "00";

        public string Situacao { get; set; }

        public StatusDeBoletoEnum StatusDeBoleto => Situacao == TituloRegistradoComSucesso
            ? StatusDeBoletoEnum.Confirmado
            : StatusDeBoletoEnum.Rejeitado;

        public string[] DescricaoErro { get; set; } = new string[0];
        public string NossoNumero { get; set; }
        public string CodigoBarras { get; set; }
        public string LinhaDigitavel { get; set; }
        public string Qrcode { get; set; }
        public string UrlPix { get; set; }
    }
}
