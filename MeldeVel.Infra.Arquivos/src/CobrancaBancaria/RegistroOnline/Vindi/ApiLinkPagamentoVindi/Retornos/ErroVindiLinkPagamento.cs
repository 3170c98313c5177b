namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi.ApiLinkPagamentoVindi.Retornos
{
    /// <summary>
    /// One error: its id (the HTTP status once read), the parameter it concerns and the message.
    /// </summary>
    public class ErroVindiLinkPagamento
    {
        public string id { get; set; }
        public string parameter { get; set; }
        public string message { get; set; }
    }
}
