/*
 * Carries one check used in a settlement: the document, document type and installment it relates
 * to, the bank, branch, account and country details, the check number, accounting account, due
 * date, amount, notes and barcode. CodigoEndosso starts as "N" on each new instance unless it is
 * assigned.
 */
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers
{
    public class BaixarContaAReceberCheque
    {
        public int DocumentoId { get; set; }
        public int TipoDocumentoId { get; set; }
        public int ParcelaId { get; set; }
        public string Banco { get; set; }
        public string BancoNome { get; set; }
        public string Agencia { get; set; }
        public string ContaCorrente { get; set; }
        public string Pais { get; set; }
        public bool ChequeManual { get; set; }
        public int NumeroDoCheque { get; set; }
        public string ContaContabil { get; set; }
        public DateTime DataVencimento { get; set; }
        public decimal Valor { get; set; }
        public string Observacao { get; set; }
        public string CodigoDeBarraCheque { get; set; }
        public string CodigoEndosso { get; set; } = "N";
    }
}
