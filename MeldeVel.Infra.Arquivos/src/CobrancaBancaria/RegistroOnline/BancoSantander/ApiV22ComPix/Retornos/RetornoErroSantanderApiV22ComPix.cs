/*
 * Holds the code and message of a standardized error reply from the bank.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV22ComPix.Retornos
{
    public class RetornoErroSantanderApiV22ComPix
    {
        public string Codigo { get; set; }
        public string MensagemErro { get; set; }
    }
}
