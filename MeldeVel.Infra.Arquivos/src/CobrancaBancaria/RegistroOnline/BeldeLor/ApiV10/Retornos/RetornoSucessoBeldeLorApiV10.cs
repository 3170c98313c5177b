namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10.Retornos
{
    /// <summary>
    /// Registration reply: the bank's title number (zero-padded) and the typeable line.
    /// </summary>
    public class RetornoSucessoBeldeLorApiV10
    {
        public string numero { get; set; }
        public int numeroCarteira { get; set; }
        public int numeroVariacaoCarteira { get; set; }
        public string codigoCliente { get; set; }
        public string linhaDigitavel { get; set; }
        public string codigoBarraNumerico { get; set; }
    }
}
