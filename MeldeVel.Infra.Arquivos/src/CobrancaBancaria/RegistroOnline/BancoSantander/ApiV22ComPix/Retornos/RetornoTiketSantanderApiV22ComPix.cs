/*
 * Holds the token request reply; Tiket becomes the communicator token when present.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV22ComPix.Retornos
{
    public class RetornoTiketSantanderApiV22ComPix
    {
        public string Codigo { get; set; }
        public string Tiket { get; set; }
        public string MensagemErro { get; set; }
    }
}
