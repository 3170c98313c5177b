using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.Relatorios
{
    /// <summary>
    /// Filter criteria for the payment report. The object is also handed to the report so the
    /// template can show the chosen filters.
    /// </summary>
    public class FiltroRelatorioPagamento
    {
        /// <summary>
        /// Lists start empty rather than null, so callers and the report can iterate them without
        /// checks.
        /// </summary>
        public FiltroRelatorioPagamento()
        {
            MeioDePagamento = new List<int>();
            Situacao = new List<int>();
        }
        public List<int> MeioDePagamento { get; set; }
        public List<int> Situacao { get; set; }
        public int ContratoCodigo { get; set; }
        public string ParceiroCodigo { get; set; }
        public int FilialCodigo { get; set; }
        /// <summary>
        /// A null date means that side of the payment-date range is open.
        /// </summary>
        public DateTime? DataPagamentoInicio { get; set; }
        public DateTime? DataPagamentoTermino { get; set; }

    }
}
