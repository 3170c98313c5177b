/*
 * Body of a successful page: the transaction rows in detalhes, plus the paging block whose
 * totalPages drives the fetch loop.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao30.Retorno
{
    public class RetornoSucessoPagSeguroV30
    {
        public List<DetalhesTransacaoPagSeguroV30> detalhes { get; set; }

        public PaginasTransacaoPagSeguroV30 pagination { get; set; }

    }
}
