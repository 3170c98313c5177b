/*
 * A LinqToDB-mapped remittance row holding the contract id, status, user, due date, sequence
 * number and commissioned discount. It also holds the processing log, protest or negativation
 * settings and vendor contract data. Integer columns are exposed through enum wrappers, and the
 * unmapped lists carry the remittance's slips and files.
 */
using System;
using System.Collections.Generic;
using LinqToDB.Mapping;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// A batch of slips of one contract sent to the bank with one occurrence (Action, e.g. "01"
    /// for a plain remittance), with its files once processed.
    /// </summary>
    [Table(Name = "IV_IB_Remittance")]
    public class RemessaCobranca
    {
        /// <summary>
        /// Both lists start empty, so a new or freshly read remittance never has null Boletos or
        /// Arquivos until something replaces them.
        /// </summary>
        public RemessaCobranca()
        {
            Boletos = new List<RemessaCobrancaBoleto>();
            Arquivos = new List<RemessaCobrancaArquivo>();
        }

        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("Description")] public string Descricao { get; set; }
        [Column("Date")] public DateTime Data { get; set; }
        [Column("ContractBank")] public int ContratoId { get; set; }
        /// <summary>
        /// Stored as an integer; StatusEnum reads and writes the same value.
        /// </summary>
        [Column("Status")] public int Status { get; set; }
        [Column("UserName")] public string Usuario { get; set; }
        [Column("Action")] public string Ocorrencia { get; set; }
        [Column("DueDate")] public DateTime? Vencimento { get; set; }
        [Column("SequenceRemittance")] public int SequenciaRemessa { get; set; }
        [Column("DiscountComission")] public decimal DescontoComissionado { get; set; }
        /// <summary>
        /// A Column attribute without a name maps to a column named like the property.
        /// </summary>
        [Column] public bool ErroProcessoVan { get; set; }
        [Column] public string LogProcessoVan { get; set; }
        [Column] public bool DescontoEmValor { get; set; }
        [Column] public int TipoProtestoNegativacao { get; set; }
        [Column] public int DiasProtestoNegativacao { get; set; }
        [Column] public string NumeroDoContratoVendor { get; set; }
        [Column] public decimal TaxaComprador { get; set; }
        [Column] public decimal TaxaVendedor { get; set; }
        [Column] public int FormaPagamentoIofVendor { get; set; }

        /// <summary>
        /// Unmapped members are neither read nor written by the mapping; code fills them after
        /// loading.
        /// </summary>
        [NotColumn] public string StatusDescricao { get; set; }
        [NotColumn] public string ContratoDescricao { get; set; }
        [NotColumn] public List<RemessaCobrancaBoleto> Boletos { get; set; }
        [NotColumn] public List<RemessaCobrancaArquivo> Arquivos { get; set; }

        /// <summary>
        /// The enum wrappers are plain casts, so an unknown stored number still comes back as its
        /// numeric value.
        /// </summary>
        [NotColumn]
        public RemessaCobrancaStatusEnum StatusEnum
        {
            get => (RemessaCobrancaStatusEnum)Status;
            set => Status = (int)value;
        }

        [NotColumn]
        public TipoProtestoNegativacaoEnum TipoProtestoNegativacaoEnum
        {
            get => (TipoProtestoNegativacaoEnum)TipoProtestoNegativacao;
            set => TipoProtestoNegativacao = (int)value;
        }

        [NotColumn]
        public FormaPagamentoIofVendorEnum FormaPagamentoIofVendorEnum
        {
            get => (FormaPagamentoIofVendorEnum)FormaPagamentoIofVendor;
            set => FormaPagamentoIofVendor = (int)value;
        }
    }
}
