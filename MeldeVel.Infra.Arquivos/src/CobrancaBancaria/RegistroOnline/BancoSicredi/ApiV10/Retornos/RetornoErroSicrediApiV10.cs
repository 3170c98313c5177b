/*
 * Holds a parsed error reply in which every field, status and code included, is a string, plus a
 * boolean ErroToken flag.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10.Retornos
{
    public class RetornoErroSicrediApiV10
    {
        public string timestamp { get; set; }
        public string error { get; set; }
        public string code { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public bool ErroToken { get; set; }
    }
}
