namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20BC
{
    /// <summary>
    /// One form field (client_secret) of the token request, added to the request through AddObject.
    /// </summary>
    public class RequestTokenClientSecretItauApi<T>
    {
        public RequestTokenClientSecretItauApi(T valor)
        {
            client_secret = valor;
        }

        public T client_secret { get; set; }
    }
}
