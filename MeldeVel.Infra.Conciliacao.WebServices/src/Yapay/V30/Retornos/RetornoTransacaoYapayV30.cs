/*
 * Bundles three results in one object with no logic of its own: a sale reply, a list of
 * TransacaoRecebido entries and a RetornoTransacaoRecebidoYapayV30 reply.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30.Retornos
{
    public class RetornoTransacaoYapayV30
    {
        public RetornoTransacaoVendaYapayV30 RetornoTransacaoVenda { get; set; }
        public List<TransacaoRecebido> TranscoesParcelasVenda { get; set; }
        public RetornoTransacaoRecebidoYapayV30 RetornoLiquidacao { get; set; }
    }
}
