/*
 * Holds the fields of a token reply; expiresIn reads as 0 when absent.
 */
namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.Serasa.V14
{
    public class TokenSerasaV14
    {
        public string accessToken { get; set; }
        public string tokenType { get; set; }
        public int expiresIn { get; set; }
        public string scope { get; set; }
    }
}
