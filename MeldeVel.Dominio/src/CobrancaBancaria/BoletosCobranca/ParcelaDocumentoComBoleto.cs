/*
 * Flat record that pairs a document installment with its boleto data. Vencimento is required, but
 * the boleto due date and boleto generation date are nullable, so either can be left unset.
 * Identifiers, status, modality and flags are kept as strings.
 */
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public class ParcelaDocumentoComBoleto
    {
        public int DocumentoId { get; set; }

        public int TipoDocumento { get; set; }

        public int ParcelaId { get; set; }

        public DateTime Vencimento { get; set; }

        /// <summary>
        /// May differ from Vencimento, which is the installment's own due date.
        /// </summary>
        public DateTime? VencimentoBoleto { get; set; }

        public string BoletoId { get; set; }

        public string NossoNumero { get; set; }

        public DateTime? DataGeracaoBoleto { get; set; }

        public string StatusId { get; set; }
        
        public string ModalidadeId { get; set; }
        
        public string SituacaoId { get; set; }
        
        public string Observacao { get; set; }
        
        public string NumeroControle { get; set; }
        
        public string ContratoId { get; set; }
        
        public string ParcelaAgrupada { get; set; }
        
        public string GerarBoleto { get; set; }
        
        public string FormaDePagamento { get; set; }
        
        public decimal ValorParcela { get; set; }
    }
}
