/*
 * Criteria for choosing remittance lines: an optional partner code, optional start and end dates
 * for due, issue, payment and document dates, lists of operation and status values, and a movement
 * type. The validator reads this movement type.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using System;
using System.Collections.Generic;


namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    public class FiltroAdminCreditoRemessaLinha
    {
        /// <summary>
        /// The lists start empty rather than null.
        /// </summary>
        public FiltroAdminCreditoRemessaLinha()
        {
            OperacaoId = new();
            StatusAdmEnum = new();
            StatusBoletoEnum = new();
        }

        public string? ParceiroCodigo { get; set; }

        public DateTime? VencimentoInicio { get; set; }

        public DateTime? VencimentoFinal { get; set; }

        public DateTime? EmissaoInicio { get; set; }

        public DateTime? EmissaoFinal { get; set; }

        public DateTime? PagamentoInicio { get; set; }

        public DateTime? PagamentoFinal { get; set; }

        public DateTime? DataDocumentoInicio { get; set; }

        public DateTime? DataDocumentoFinal { get; set; }

        /// <summary>
        /// This property has no initializer and is not nullable-annotated, yet it stays null unless
        /// a value is set.
        /// </summary>
        public string MeioDePagamento { get; set; }

        public List<int> OperacaoId { get; set; }

        public List<AdminCreditoStatusEnum> StatusAdmEnum { get; set; }

        public List<StatusDeBoletoEnum> StatusBoletoEnum { get; set; }

        /// <summary>
        /// Compared as an integer against the generic movement-type enum by the remittance
        /// validator.
        /// </summary>
        public int TipoMovimento { get; set; }
    }
}
