namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10
{
    /// <summary>
    /// One form field (grant_type) of the token request, added to the request through AddObject.
    /// </summary>
    public class GrantType<T>
    {
        public GrantType(T valor)
        {
            grant_type = valor;
        }

        public T grant_type { get; set; }
    }
}
