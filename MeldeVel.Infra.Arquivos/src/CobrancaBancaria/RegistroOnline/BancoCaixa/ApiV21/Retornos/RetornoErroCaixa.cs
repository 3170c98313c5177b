/*
 * Carries an error code and its message from a Caixa API response.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoCaixa.ApiV21.Retornos
{
    public class RetornoErroCaixa
    {
        public string Codigo { get; set; }
        public string MensagemErro { get; set; }
    }
}
