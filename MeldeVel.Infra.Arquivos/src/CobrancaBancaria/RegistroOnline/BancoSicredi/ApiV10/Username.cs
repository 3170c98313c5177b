namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10
{
    /// <summary>
    /// One form field (username) of the token request, added to the request through AddObject.
    /// </summary>
    public class Username<T>
    {
        public Username(T valor)
        {
            username = valor;
        }

        public T username { get; set; }
    }
}
