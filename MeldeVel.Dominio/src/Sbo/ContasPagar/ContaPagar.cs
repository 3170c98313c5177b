/*
 * Models an outgoing payment document from the OVPM table. Header columns are mapped through
 * LinqToDB, while the instalments, cheques, bank slip, transfer, cost centres and error details
 * are plain properties that the mapping skips. Callers fill those to describe how a payment is
 * split and settled. The small companion classes hold the per-method payment details and carry no
 * mapping attributes.
 */
#region

using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Sbo.ContasPagar;
using LinqToDB.Mapping;

#endregion

namespace MeldeVel.Dominio.Sbo.ContasPagar
{
    [Table("OVPM")]
    public class ContaPagar
    {

        /// <summary>
        /// Both lists start empty so callers can add to them right away; Boleto and Transferencia
        /// get no such default and stay null until set.
        /// </summary>
        public ContaPagar()
        {
            this.Parcelas = new List<ContaPagarParcela>();
            this.Cheques = new List<ContaPagarCheque>();
        }

        [Column("DocEntry")]
        public int NumeroInterno { get; set; }

        [Column("DocNum")]
        public int NumeroDocumento { get; set; }

        [Column("ObjType")]
        public string TipoDocumento { get; set; }

        /// <summary>
        /// Not mapped and not derived from the string TipoDocumento column, so the two must be kept
        /// in agreement by whoever fills them.
        /// </summary>
        [NotColumn]
        public ContaPagarTipoEnum TipoDeObjeto { get; set; }

        [Column("CardCode")]
        public string CodigoDoParceiro { get; set; }

        [Column("CardName")]
        public string NomeDoParceiro { get; set; }

        [Column("BPLId")]
        public int CodigoDaFilial { get; set; }

        [Column("DocDate")]
        public DateTime DataDeLancamento { get; set; }

        [Column("TaxDate")]
        public DateTime DataDoDocumento { get; set; }

        [Column("DocDueDate")]
        public DateTime DataDeVencimento { get; set; }

        [Column("JrnlMemo")]
        public string ObervacoesDoDiario { get; set; }

        [Column("CashAcct")]
        public string ContaContabilDinheiro { get; set; }

        [Column("CashSum")]
        public decimal ValorPagamentoDinheiro { get; set; }

        [Column("DocTotal")]
        public decimal ValorTotal { get; set; }

        [Column("PrjCode")]
        public string Projeto { get; set; }

        /// <summary>
        /// The five cost centre slots are unmapped, so they never come from or go to OVPM through
        /// this mapping.
        /// </summary>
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
        /// Exception text and error code are unmapped, so they hold only what a caller stores after
        /// an operation.
        /// </summary>
        [NotColumn]
        public string MensagemExcessao { get; set; }

        [NotColumn]
        public int CodigoDoErro { get; set; }

        [NotColumn]
        public int AnexoId { get; set; }

        [NotColumn]
        public List<ContaPagarParcela> Parcelas { get; set; }

        [NotColumn]
        public List<ContaPagarCheque> Cheques { get; set; }

        /// <summary>
        /// Null by default; a payment without a bank slip leaves it unset.
        /// </summary>
        [NotColumn]
        public ContaPagarBoleto Boleto { get; set; }

        [NotColumn]
        public ContaPagarTransferencia Transferencia { get; set; }

        /// <summary>
        /// Maps the same CashAcct column as ContaContabilDinheiro, so both expose one stored
        /// account code.
        /// </summary>
        [Column("CashAcct")]
        public string ContaContabil { get; set; }

        [Column("TransId")]
        public int TransacaoId { get; set; }

        [NotColumn]
        public int ItemDeFormulario { get; set; }

        /// <summary>
        /// Used alongside TaxaMoeda, which holds the document exchange rate as a decimal.
        /// </summary>
        [Column("DocCurr")]
        public string Moeda { get; set; }

        [Column("DocRate")]
        public decimal TaxaMoeda { get; set; }
    }

    /// <summary>
    /// Bank slip payment details, with bank identification, date, amount and notes.
    /// </summary>
    public class ContaPagarBoleto
    {
        public string FormaDePagamento { get; set; }

        public string CodigoDoBanco { get; set; }

        public string PaisDoBanco { get; set; }

        public string ContaCorrente { get; set; }

        public string Agencia { get; set; }

        public DateTime DataPagamento { get; set; }

        public decimal ValorPagamento { get; set; }

        public string Observacoes { get; set; }
    }

    /// <summary>
    /// One cheque used in an outgoing payment, including whether it is manual and the ledger
    /// account it posts to.
    /// </summary>
    public class ContaPagarCheque
    {
        public string CodigoDoBanco { get; set; }
        public string PaisDoBanco { get; set; }
        public string ContaCorrente { get; set; }
        public string Agencia { get; set; }
        public string ContaContabil { get; set; }
        public bool ChequeManual { get; set; }
        public int NumeroCheque { get; set; }
        public decimal Valor { get; set; }
        public DateTime DataVencimento { get; set; }
        public string Observacao { get; set; }
    }

    /// <summary>
    /// One instalment settled by the payment, identified by document id, document type and
    /// instalment id, with amounts, discount, five dimension codes and user fields.
    /// </summary>
    public class ContaPagarParcela
    {
         
        public ContaPagarParcela()
        {
            // Initialises user fields to an empty dictionary, so callers can add entries without a
            // null check.
            this.CamposDeUsuario = new Dictionary<string, object>();
        }

        public int DocumentoId { get; set; }

        public int TipoDocumentoId { get; set; }

        public int ParcelaId { get; set; }

        public decimal ValorTotalDocumento { get; set; }

        public decimal ValorTotalPagamento { get; set; }

        public decimal ValorTotalJuros { get; set; }

        public decimal ValorDoDesconto { get; set; }

        public decimal PercentualDesconto { get; set; }
        public string Dimensao1 { get; set; }

        public string Dimensao2 { get; set; }

        public string Dimensao3 { get; set; }

        public string Dimensao4 { get; set; }

        public string Dimensao5 { get; set; }

        public Dictionary<string, object> CamposDeUsuario { get; set; }

        public string NomeFornecedor { get; set; }

        public string ObservacaoDiario { get; set; }

        public int ItemDeFormulario { get; set; }

        /// <summary>
        /// The setter is internal, so only code in this assembly can assign the applied amount.
        /// </summary>
        public decimal ValorAplicado { get; internal set; }
    }

    /// <summary>
    /// Adds no members of its own; all behaviour comes from BaseParaEnumerador over
    /// ContaPagarTipoEnum.
    /// </summary>
    public class ContaPagarTipo:BaseParaEnumerador<ContaPagarTipoEnum>
    {
    }

    /// <summary>
    /// Bank transfer part of a payment, with its account, date, reference, total and currency rate.
    /// </summary>
    public class ContaPagarTransferencia
    {
        public string ContaContabil { get; set; }
        public DateTime DataTransferencia { get; set; }
        public string Referencia { get; set; }
        public decimal ValorTotal { get; set; }
        public string Moeda { get; set; }
        public decimal TaxaMoeda { get; set; }
    }
}
