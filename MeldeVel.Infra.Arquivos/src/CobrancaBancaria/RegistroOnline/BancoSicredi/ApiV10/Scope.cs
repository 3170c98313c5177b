namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10
{
    /// <summary>
    /// One form field (scope) of the token request, added to the request through AddObject.
    /// </summary>
    public class Scope<T>
    {
        public Scope(T valor)
        {
            scope = valor;
        }

        public T scope { get; set; }
    }
}
