namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10
{
    /// <summary>
    /// One form field (password) of the token request, added to the request through AddObject.
    /// </summary>
    public class Password<T>
    {
        public Password(T valor)
        {
            password = valor;
        }

        public T password { get; set; }
    }
}
