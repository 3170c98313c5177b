namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// Answer of the workspace query: the id of the company's workspace.
    /// </summary>
    public class RetornoSucessoPagSantanderWorkspaceV10
    {
        public string id { get; set; }
    }
}
