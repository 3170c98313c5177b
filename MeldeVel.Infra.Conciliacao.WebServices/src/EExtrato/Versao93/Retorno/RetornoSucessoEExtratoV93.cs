namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.EExtrato.Versao93.Retorno
{
    /// <summary>
    /// One page of the statement API; each endpoint fills only its own section, and the page total
    /// arrives as text.
    /// </summary>
    public class RetornoSucessoEExtratoV93
    {
        public DetalhesDeAjusteETarifaV93 ajustes { get; set; }

        public DetalhesDePagamentoV93 pagamentos { get; set; }

        public DetalhesDeUnidadesRecebiveisV93 recebiveis { get; set; }

        public DetalhesDeVendasParcelaEExtratoV93 vendas { get; set; }

        public string totalPaginas { get; set; }
    }
}
