/*
 * Models a cancellation response as a list of Pagamento entries, each with a numeric code and
 * string states. Pagamentos has no default, so it stays null when absent.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoCancelamentoPagBbV10
    {
        public List<Pagamento> Pagamentos { get; set; }
    }

    public class Pagamento
    {
        public long CodigoPagamento { get; set; }
        public string IndicadorCancelamento { get; set; }
        public string EstadoPagamento { get; set; }
        public string EstadoCancelamento { get; set; }
    }
}
