namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.PixV10.Retornos
{
    /// <summary>
    /// Error reply (problem details): status, title and the detail, which some replies name
    /// details; ErroToken marks an expired token.
    /// </summary>
    public class RetornoErroBancoSantanderPixV10
    {
        public string type { get; set; }
        public string title { get; set; }
        public string status { get; set; }
        public string detail { get; set; }
        public string details { get; set; }
        public bool ErroToken { get; set; }
    }
}
