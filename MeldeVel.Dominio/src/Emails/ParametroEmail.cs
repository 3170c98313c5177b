/*
 * Groups SMTP connection settings with the message to send and the OAuth2 parameters. The
 * constructor creates both nested objects, so neither starts null.
 */
namespace MeldeVel.Dominio.Emails
{
    public class ParametroEmail
    {
        public ParametroEmail()
        {
            Mensagem = new MensagemEmail();
            ParamOAuth2 = new ParametroEmailOAuth2();

        }
        public string Smtp { get; set; }
        public int Porta { get; set; }
        public bool UsaTsl { get; set; }
        public MensagemEmail Mensagem { get; set; }
        public string Usuario { get; set; }
        public string Senha { get; set; }
        public ParametroEmailOAuth2 ParamOAuth2 { get; set; }
    }
}
