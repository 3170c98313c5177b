/*
 * A LinqToDB-mapped link between a remittance and a slip. It stores the slip's prior status, due
 * date and instalment value, plus the commissioned discount as both value and percentage and an
 * NFS-e number. The many unmapped members hold the slip's current data and display texts, filled
 * in when read, together with a selection flag.
 */
using System;
using LinqToDB.Mapping;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// A slip in a remittance. The status, due date and value the slip had when it was added are
    /// kept to restore it if the remittance is cancelled; the slip's own data is read with it.
    /// </summary>
    [Table(Name = "IV_IB_RemittanceBillOfExchange")]
    public class RemessaCobrancaBoleto
    {
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column("RemittanceID")] public int RemessaId { get; set; }
        [Column("BillOfExchange")] public int BoletoId { get; set; }
        /// <summary>
        /// Stored as an integer; CancelarBoletoStatusEnum reads and writes the same value.
        /// </summary>
        [Column("CancelBoeStatus")] public int CancelarBoletoStatus { get; set; }
        [Column("BoeDueDate")] public DateTime BoletoVencimento { get; set; }
        [Column("BoeInstallmentValue")] public decimal BoletoParcelaValor { get; set; }
        /// <summary>
        /// The commissioned discount is kept both as a value and as a percentage of the slip.
        /// </summary>
        [Column] public decimal DescontoComissionadoValor { get; set; }
        [Column] public decimal DescontoComissionadoPercentual { get; set; }
        [Column] public string NumeroNfse { get; set; }

        /// <summary>
        /// A plain cast both ways, so an unknown number round-trips as is.
        /// </summary>
        [NotColumn]
        public StatusDeBoletoEnum CancelarBoletoStatusEnum
        {
            get => (StatusDeBoletoEnum)CancelarBoletoStatus;
            set => CancelarBoletoStatus = (int)value;
        }

        /// <summary>
        /// From here on nothing is persisted: changes to these members are lost unless saved
        /// through another entity.
        /// </summary>
        [NotColumn] public int RemessaStatus { get; set; }
        [NotColumn] public int BoletoStatus { get; set; }
        [NotColumn] public int Situacao { get; set; }
        [NotColumn] public DateTime DataCriacao { get; set; }
        /// <summary>
        /// Not the same field as BoletoVencimento: that one is stored on this row, while this one
        /// is filled in at read time.
        /// </summary>
        [NotColumn] public DateTime DataVencimento { get; set; }
        [NotColumn] public decimal ValorParcela { get; set; }
        [NotColumn] public string NossoNumero { get; set; }
        [NotColumn] public string NumeroDeControle { get; set; }
        [NotColumn] public DateTime DataDocumento { get; set; }
        [NotColumn] public int EmpresaId { get; set; }
        [NotColumn] public int TipoDeDocumento { get; set; }
        [NotColumn] public int DocumentoId { get; set; }
        [NotColumn] public string SerialNota { get; set; }
        [NotColumn] public int ParcelaId { get; set; }
        [NotColumn] public string ParceiroCodigo { get; set; }
        [NotColumn] public string ParceiroNome { get; set; }
        [NotColumn] public string LinhaDigitavel { get; set; }
        [NotColumn] public DateTime DataEnvio { get; set; }
        [NotColumn] public int ModalidadeId { get; set; }
        [NotColumn] public string Uf { get; set; }
        [NotColumn] public bool ParcelasAgrupadas { get; set; }
        [NotColumn] public string BoletoStatusDescricao { get; set; }
        [NotColumn] public string ModalidadeDescricao { get; set; }
        [NotColumn] public string SituacaoDescricao { get; set; }
        /// <summary>
        /// Selection flag kept only in memory, never stored.
        /// </summary>
        [NotColumn] public bool Selecionado { get; set; }

        /// <summary>
        /// Typed view over TipoDeDocumento, cast both ways without checks.
        /// </summary>
        [NotColumn]
        public TipoDeDocumentoDeBoletoEnum TipoDeDocumentoEnum
        {
            get => (TipoDeDocumentoDeBoletoEnum)TipoDeDocumento;
            set => TipoDeDocumento = (int)value;
        }
    }
}
