/*
 * Plain data holders for Santander replies: an error with code and message, and a ticket reply
 * whose Tiket becomes the communicator token.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV191.Retornos
{
    public class RetornoErroSantander
    {
        public string Codigo { get; set; }
        public string MensagemErro { get; set; }
    }

    public class RetornoTiketSantander
    {
        public string Codigo { get; set; }
        public string Tiket { get; set; }
        public string MensagemErro { get; set; }
    }
}
