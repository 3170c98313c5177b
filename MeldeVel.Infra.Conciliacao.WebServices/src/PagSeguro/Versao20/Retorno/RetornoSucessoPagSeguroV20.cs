/*
 * One page of the version 2 answer: the transaction details list plus the paging block with page
 * and total counts.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20.Retorno
{
    public class RetornoSucessoPagSeguroV20
    {
        public List<DetalhesTransacaoPagSeguroV20> detalhes { get; set; }

        public PaginasTransacaoPagSeguroV20 pagination { get; set; }

    }
}
