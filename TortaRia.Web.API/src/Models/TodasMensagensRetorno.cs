namespace TortaRia.Web.API.Models
{
    /// <summary>
    /// Body of a successful answer that carries the data found.
    /// </summary>
    public class TodasMensagensRetorno<T>
    {
        public TodasMensagensRetorno(T dados)
        {
            Dados = dados;
        }

        public T Dados { get; set; }
    }
}
