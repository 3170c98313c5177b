namespace TortaRia.Web.API.Models
{
    /// <summary>
    /// Body of an answer that carries a message (an error, or the notice of a finished action).
    /// </summary>
    public class MensagemErro<T>
    {
        public MensagemErro(T mensagem)
        {
            Mensagem = mensagem;
        }

        public T Mensagem { get; set; }
    }
}
