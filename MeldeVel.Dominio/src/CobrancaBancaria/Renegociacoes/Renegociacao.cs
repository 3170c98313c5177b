/*
 * Holds one debt renegotiation: the partner, dates, payment form, the rate, fine, interest and
 * discount percentages with their totals, a status, and the lists of renegotiated installments,
 * proposals and history entries. Many members carry SwaggerIgnore, the Swashbuckle annotation that
 * keeps a member out of the documented API schema, so those members stay on the object but are
 * hidden from API clients. Status has no field of its own and reads and writes the integer
 * StatusId through casts.
 */
using System;
using System.Collections.Generic;
using Swashbuckle.AspNetCore.Annotations;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    public class Renegociacao
    {
        public Renegociacao()
        {
            // The three lists start empty so callers can add installments, proposals or history
            // entries right after construction without checking for null.
            ParcelaRenegociadas = new List<RenegociacaoParcela>();
            Propostas = new List<RenegociacaoProposta>();
            Historicos = new List<Ocorrencias.RenegociacaoHistorico>();
        }

        [SwaggerIgnore]
        public int Codigo { get; set; }
        [SwaggerIgnore]
        public int FilialId { get; set; }
        [SwaggerIgnore]
        public int EmpresaId { get; set; }
        public string CodigoParceiro { get; set; }
        [SwaggerIgnore]
        public string NomeParceiro { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataVencimentoProposta { get; set; }
        public string FormaDePagamento { get; set; }
        [SwaggerIgnore]
        public int DocumentoId { get; set; }
        [SwaggerIgnore]
        public decimal ValorTotalParcelas { get; set; }
        public decimal ValorTotalRenegociado { get; set; }
        public int QuantidadeParcela { get; set; }
        public decimal PercentualTaxa { get; set; }
        public decimal PercentualMulta { get; set; }
        public decimal PercentualJuros { get; set; }
        public decimal PercentualDesconto { get; set; }
        [SwaggerIgnore]
        public decimal ValorTotalTaxa { get; set; }
        [SwaggerIgnore]
        public decimal ValorTotalMulta { get; set; }
        [SwaggerIgnore]
        public decimal ValorTotalJuros { get; set; }
        [SwaggerIgnore]
        public decimal ValorTotalDesconto { get; set; }
        public string Observacao { get; set; }
        [SwaggerIgnore]
        public int StatusId { get; set; }
        [SwaggerIgnore]
        public int QuantidadeAssinaturas { get; set; }
        [SwaggerIgnore]
        public int CodigoContaAReceber { get; set; }
        [SwaggerIgnore]
        public int ReconciliacaoId { get; set; }
        public int DiasIntervaloParcela { get; set; }
        public bool AplicarDiaFixo { get; set; }        
        public string FormaDePagamentoProposta { get; set; }
        [SwaggerIgnore]
        public string Comentario { get; set; }
        [SwaggerIgnore]
        public int CodigoVendedor { get; set; }
        [SwaggerIgnore]
        public string EmpresaCombo { get; set; }
        [SwaggerIgnore]
        public string FilialCombo { get; set; }
        [SwaggerIgnore]
        public string StatusCombo { get; set; }
        [SwaggerIgnore]
        public string ParceiroCombo { get; set; }        
        [SwaggerIgnore]
        public string FormaDePagamentoCombo { get; set; }
        /// <summary>
        /// True only when Observacao begins with "ERRO" after ToUpper, so "erro ao gerar" gives
        /// true and "Sem erro" gives false; a null Observacao makes the chain yield null, and the
        /// ?? turns that into false.
        /// </summary>
        [SwaggerIgnore]
        public bool RenegociacaoComErro => Observacao?.ToUpper().StartsWith("ERRO") ?? false;
        [SwaggerIgnore]
        public StatusRenegociacaoEnum Status 
        {
            // The cast is not checked, so a StatusId with no matching enum member still comes back
            // as an enum value rather than failing.
            get { return (StatusRenegociacaoEnum)StatusId; }
            set { StatusId = (int)value; }
        }
        public List<RenegociacaoParcela> ParcelaRenegociadas { get; set; }
        public List<RenegociacaoProposta> Propostas { get; set; }
        [SwaggerIgnore]
        public List<Ocorrencias.RenegociacaoHistorico> Historicos { get; set; }
        [SwaggerIgnore]
        public string ContaControle { get; set; }
        [SwaggerIgnore]
        public string ContaControleNome { get; set; }
    }
}
