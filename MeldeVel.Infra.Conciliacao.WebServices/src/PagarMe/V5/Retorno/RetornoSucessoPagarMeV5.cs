using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagarMe.V5.Retorno
{
    /// <summary>
    /// What one run gathers from the API: recipients, charges, payables by creation date and payables
    /// by payment date.
    /// </summary>
    public class RetornoSucessoPagarMeV5
    {
        public List<RecipientPagarMeV5.Datum> Recebedores { get; set; } = new();

        public List<CobrancaPagarMeV5.Datum> Cobrancas { get; set; } = new();

        public List<PagamentoPagarMeV5.Datum> Pagamentos { get; set; } = new();

        public List<PagamentoPagarMeV5.Datum> PagamentosPorDataDePagamento { get; set; } = new();
    }
}
