namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.LinkPagamentoPagarMeV5.Retornos
{
    /// <summary>
    /// Reply to creating or cancelling a payment link: its id and URL.
    /// </summary>
    public class RetornoSucessoPagarMeLinkDePagamento
    {
        public string id { get; set; }
        public string url { get; set; }

        /// <summary>
        /// Not part of the reply; the body as parsed.
        /// </summary>
        public string JsonRetorno { get; set; }
    }
}
