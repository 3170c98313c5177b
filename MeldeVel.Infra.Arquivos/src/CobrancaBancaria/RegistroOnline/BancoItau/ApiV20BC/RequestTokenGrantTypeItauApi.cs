namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20BC
{
    /// <summary>
    /// One form field (grant_type) of the token request, added to the request through AddObject.
    /// </summary>
    public class RequestTokenGrantTypeItauApi<T>
    {
        public RequestTokenGrantTypeItauApi(T valor)
        {
            grant_type = valor;
        }

        public T grant_type { get; set; }
    }
}
