namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.EExtrato.Versao93.Retorno
{
    /// <summary>
    /// Error body of the statement API; the reader quotes its status and error text.
    /// </summary>
    public class RetornoErroEExtratoV93
    {
        public string status { get; set; }

        public string error { get; set; }
    }
}
