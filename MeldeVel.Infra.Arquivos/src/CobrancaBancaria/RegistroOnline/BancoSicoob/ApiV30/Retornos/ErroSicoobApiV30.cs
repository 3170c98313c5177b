namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30.Retornos
{
    /// <summary>
    /// One message of an error reply; some replies name its fields code and message.
    /// </summary>
    public class ErroSicoobApiV30
    {
        public string Codigo { get; set; }
        public string Mensagem { get; set; }
        public string Code { get; set; }
        public string message { get; set; }
    }
}
