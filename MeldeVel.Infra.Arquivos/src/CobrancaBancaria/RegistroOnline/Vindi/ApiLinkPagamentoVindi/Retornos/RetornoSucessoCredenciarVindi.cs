namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi.ApiLinkPagamentoVindi.Retornos
{
    /// <summary>
    /// Reply to enrolling the payer: the customer id later bills refer to.
    /// </summary>
    public class RetornoSucessoCredenciarVindi
    {
        public ClienteVindi customer { get; set; }
    }

    public class ClienteVindi
    {
        public string id { get; set; }
    }
}
