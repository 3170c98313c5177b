/*
 * Collects the criteria for filtering installments. Only the invoice-number list is created by the
 * constructor, so it is empty rather than null when unused. The launch and due date bounds use
 * nullable DateTime, so an unset bound stays null instead of a default date.
 */
using System;
using System.Collections.Generic;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoFiltroParcelaDto
    {

        public AdministracaoPagamentoFiltroParcelaDto()
        {
            this.numerosDaNotaFiscal = new List<string>();
        }
        public List<string> numerosDaNotaFiscal { get; set; }
        public int codigoDaFilial { get; set; }
        public string parceiroCodigo { get; set; }
        public DateTime? dataLancamentoInicio { get; set; }
        public DateTime? dataLancamentoTermino { get; set; }
        public DateTime? dataVencimentoInicio { get; set; }
        public DateTime? dataVencimentoTermino { get; set; }
        public string formaDePagamento { get; set; }
        public string projeto { get; set; }

        public string numRefFornecedor { get; set; }
        public int codigoGrupo { get; set; }
        /// <summary>
        /// codigoGrupo, numeroDoDocumento and codigoDaFilial are non-nullable ints, so an unset one
        /// reads as 0.
        /// </summary>
        public int numeroDoDocumento { get; set; }

        /// <summary>
        /// dataPagamento is a string, unlike the nullable DateTime range fields, so its format is
        /// left to the caller.
        /// </summary>
        public string dataPagamento { get; set; }



    }
}
