namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV20.Retornos
{
    /// <summary>
    /// Reply to the workspace registration: the id that the slip URIs are built from.
    /// </summary>
    public class RetornoSucessoWorkspaceSantander
    {
        public string id { get; set; }
    }
}
