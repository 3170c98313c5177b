/*
 * Models an incoming payment document from the ORCT table. Header fields map through LinqToDB,
 * while credit cards, settled invoices, cheques, the transfer, cost centres and error details are
 * unmapped properties filled by callers. The line-level classes in the same namespace carry those
 * details.
 */
#region

using System;
using System.Collections.Generic;
using LinqToDB.Mapping;
#endregion

namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    [Table(Name = "ORCT")]
    public class ContaReceber
    {

        public ContaReceber()
        {
            // All three lists start empty; Transferencia gets no default and stays null until
            // assigned.
            this.CartoesCredito = new List<ContaReceberCartao>();
            this.Notas = new List<ContaReceberNota>();
            this.Cheques = new List<ContaAReceberCheque>();
        }

        [Column(Name = "DocEntry")]
        public int NumeroInterno { get; set; }

        [Column(Name = "DocNum")]
        public int DocNumero { get; set; }

        [Column(Name = "ObjType")]
        public int TipoDocumento { get; set; }

        /// <summary>
        /// Not mapped and not derived from the int TipoDocumento column, so the two must be kept in
        /// agreement by callers.
        /// </summary>
        [NotColumn]
        public ContaReceberTipoEnum TipoObjeto { get; set; }

        [Column("CashAcct")]
        public string ContaContabil { get; set; }

        [Column("CardCode")]
        public string ParceiroCodigo { get; set; }

        [Column("CardName")]
        public string ParceiroNome { get; set; }

        [Column("CashSum")]
        public decimal ValorPago { get; set; }

        [Column(Name = "DocTotal")]
        public decimal ValorTotal { get; set; }

        [Column(Name = "DocDueDate")]
        public DateTime DataVencimento { get; set; }

        [Column(Name = "DocDate")]
        public DateTime DataLancamento { get; set; }

        [Column(Name = "TaxDate")]
        public DateTime DataDocumento { get; set; }

        [Column(Name = "BPLId")]
        public int FilialCodigo { get; set; }

        [Column(Name = "PrjCode")]
        public string Projeto { get; set; }

        [NotColumn]
        public List<ContaReceberCartao> CartoesCredito { get; set; }

        [NotColumn]
        public List<ContaReceberNota> Notas { get; set; }

        [NotColumn]
        public List<ContaAReceberCheque> Cheques { get; set; }

        [NotColumn]
        public ContaAReceberTransferencia Transferencia { get; set; }

        /// <summary>
        /// Maps the same CashAcct column as ContaContabil, and ValorPagamentoDinheiro below shares
        /// CashSum with ValorPago.
        /// </summary>
        [Column("CashAcct")]
        public string ContaContabilDinheiro { get; set; }

        [Column("CashSum")]
        public decimal ValorPagamentoDinheiro { get; set; }

        [NotColumn]
        public string CentroDeCusto { get; set; }

        [NotColumn]
        public string CentroDeCusto2 { get; set; }

        [NotColumn]
        public string CentroDeCusto3 { get; set; }

        [NotColumn]
        public string CentroDeCusto4 { get; set; }

        [NotColumn]
        public string CentroDeCusto5 { get; set; }

        /// <summary>
        /// Unmapped flag that callers can set for whatever handles the related journal entry.
        /// </summary>
        [NotColumn]
        public bool AtualizarProjetoLancamento { get; set; }

        [Column("JrnlMemo")]
        public string ObservacaoDiario { get; set; }

        [NotColumn]
        public string MensagemExcessao { get; set; }

        [Column(Name = "TransId")]
        public int TransacaoId { get; set; }

        [NotColumn]
        public int CodigoDoErro { get; set; }

        /// <summary>
        /// BoeNum and BoeAbs are two separate columns, one being a number and the other a key for
        /// the bank slip.
        /// </summary>
        [Column(Name = "BoeNum")]
        public int BoletoNumero { get; set; }

        [Column(Name = "BoeAbs")]
        public int ChaveBoleto { get; set; }

        [Column("DocCurr")]
        public string Moeda { get; set; }

        /// <summary>
        /// Unmapped, so it is independent of the CashSum-backed ValorPago and
        /// ValorPagamentoDinheiro and holds only what a caller stores.
        /// </summary>
        [NotColumn]
        public decimal ValorPagoDinheiro { get; set; }

        [NotColumn]
        public string ContaContabilCheque { get; set; }

        /// <summary>
        /// Unlike ContaPagar, the exchange rate here is unmapped, so it is not read from the
        /// document row.
        /// </summary>
        [NotColumn]
        public decimal TaxaMoeda { get; set; }

        [NotColumn]
        public int ItemDeFormulario { get; set; }

    }
}
