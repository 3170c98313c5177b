/*
 * Holds a merchant's token result for one legal document, with its status and a failure reason.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento
{
    public class TokenEstabelecimentoJustaOnBoarding
    {
        public string legalDocument { get; set; }
        public string status { get; set; }
        public string token { get; set; }
        public string reasonError { get; set; } //MOTIVO DO ERRO
    }
}
