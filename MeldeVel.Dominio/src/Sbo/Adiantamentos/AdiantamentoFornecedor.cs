using System;
using System.Collections.Generic;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Adiantamentos
{
    /// <summary>
    /// Maps ODPO. Linhas and Saldo are not columns and must be filled by the caller.
    /// </summary>
    [Table("ODPO")]
    public class AdiantamentoFornecedor
    {
        public AdiantamentoFornecedor()
        {
            // Linhas starts empty, so a loaded header has no installments until they are filled
            // separately.
            Linhas = new List<AdiantamentoFornecedorLinha>();
        }

        /// <summary>
        /// Referente ao tipo do documento
        /// </summary>
        [Column("ObjType")]
        public int TipoDocumento { get; set; }
        /// <summary>
        /// Referente ao Id do adiantamento
        /// </summary>
        [Column("DocEntry", IsPrimaryKey = true)]
        public int DocumentoId { get; set; }
        /// <summary>
        /// Numero do documento no SAP
        /// </summary>
        [Column("DocNum")]
        public int Numero { get; set; }
        /// <summary>
        /// Codigo do parceiro de negocio
        /// </summary>
        [Column("CardCode")]
        public string ParceiroCodigo { get; set; }
        /// <summary>
        /// Nome do parceiro de negocio
        /// </summary>
        [Column("CardName")]
        public string ParceiroNome { get; set; }
        /// <summary>
        /// Indica se o adiantamento foi fechado
        /// </summary>
        [Column("DocStatus")]
        public string Status { get; set; }
        /// <summary>
        /// Indica se o adiantamento foi cancelado
        /// </summary>
        [Column("CANCELED")]
        public string Cancelado { get; set; }
        /// <summary>
        /// Data de lançamento do adiantamento
        /// </summary>
        [Column("DocDate")]
        public DateTime DataDocumento { get; set; }
        /// <summary>
        /// Data de vencimento do adiantamento
        /// </summary>
        [Column("DocDueDate")]
        public DateTime DataVencimento { get; set; }
        /// <summary>
        /// Valor total do adiantamento
        /// </summary>
        [Column("DocTotal")]
        public decimal ValorTotal { get; set; }
        /// <summary>
        /// Valor total que já foi pago do adiantamento
        /// </summary>
        [Column("PaidSumSc")]
        public decimal ValorPago { get; set; }
        /// <summary>
        /// Valor total que já foi baixado do adiantamento.
        /// </summary>
        [Column("DpmApplSc")]
        public decimal ValorBaixado { get; set; }
        /// <summary>
        /// As parcelas do adiantamento
        /// </summary>
        [NotColumn]
        public List<AdiantamentoFornecedorLinha> Linhas { get; set; }
        /// <summary>
        /// Valor referente ao saldo do adiantamento
        /// </summary>
        [NotColumn]
        public decimal Saldo { get; set; }
    }

    /// <summary>
    /// Classe referente a parcela do Adiantamento para Fornecedor
    /// </summary>
    [Table("DPO15")]
    public class AdiantamentoFornecedorLinha
    {
        /// <summary>
        /// The installment key is the pair DocEntry then LineNum, in that order.
        /// </summary>
        [Column("ObjType")]
        public int TipoDocumento { get; set; }

        /// <summary>
        /// Referente ao Id do adiantamento
        /// </summary>
        [Column("DocEntry", IsPrimaryKey = true, PrimaryKeyOrder = 0)]
        public int DocumentoId { get; set; }
        /// <summary>
        /// Id da linha
        /// </summary>
        [Column("LineNum", IsPrimaryKey = true, PrimaryKeyOrder = 1)]
        public int LinhaId { get; set; }
        /// <summary>
        /// Valor da parcela
        /// </summary>
        [Column("BaseNetSc")]
        public decimal Valor { get; set; }
        /// <summary>
        /// Valor da parcela já pago
        /// </summary>
        [Column("PaidNetSc")]
        public decimal ValorPago { get; set; }
        /// <summary>
        /// Valor da parcela já baixado
        /// </summary>
        [Column("DpApplNetS")]
        public decimal ValorBaixado { get; set; }
        /// <summary>
        /// Valor do saldo da parcela
        /// </summary>
        [NotColumn]
        public decimal Saldo => ValorPago - ValorBaixado;
    }
}
