namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor
{
    /// <summary>
    /// OAuth error body from the BeldeLor token endpoint. The names follow the OAuth field
    /// names.
    /// </summary>
    public class ErroTokenBeldeLorExtratoApi
    {
        public string error { get; set; }
        public string error_description { get; set; }
    }
}
