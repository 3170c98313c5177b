namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20BC
{
    /// <summary>
    /// One form field (client_id) of the token request, added to the request through AddObject.
    /// </summary>
    public class RequestTokenClientIdItauApi<T>
    {
        public RequestTokenClientIdItauApi(T valor)
        {
            client_id = valor;
        }

        public T client_id { get; set; }
    }
}
