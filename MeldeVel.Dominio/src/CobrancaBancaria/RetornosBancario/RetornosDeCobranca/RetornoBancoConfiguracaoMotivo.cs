/*
 * Maps a reason row of a bank-return configuration with LinqToDB. The database fills the identity
 * Codigo, and ConfiguracaoId ties the row to its configuration. Mode and slip status are stored as
 * ints, and the NotColumn enum properties cast them both ways without range checks, so an unknown
 * number still round-trips.
 */
using LinqToDB.Mapping;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// A reason code that, with its occurrence, gives the slip another situation and status; the
    /// lowest priority is tried first.
    /// </summary>
    [Table(Name = "IV_IB_ReturnOfBankConfigurationReason")]
    public class RetornoBancoConfiguracaoMotivo
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("ReturnConfigId")] public int ConfiguracaoId { get; set; }
        [Column("Priority")] public int Prioridade { get; set; }
        /// <summary>
        /// Kept as text, so the code is compared as written, including any leading zeros.
        /// </summary>
        [Column("ReasonId")] public string MotivoCodigo { get; set; }
        [Column("ReasonName")] public string MotivoDescricao { get; set; }
        [Column("SituationId")] public int Situacao { get; set; }
        [Column("ModeId")] public int ModalidadeId { get; set; }
        [Column("StatusId")] public int BoletoStatus { get; set; }

        [NotColumn]
        public ModalidadeDeBoletoEnum ModalidadeEnum
        {
            get => (ModalidadeDeBoletoEnum)ModalidadeId;
            set => ModalidadeId = (int)value;
        }

        [NotColumn]
        public StatusDeBoletoEnum BoletoStatusEnum
        {
            get => (StatusDeBoletoEnum)BoletoStatus;
            set => BoletoStatus = (int)value;
        }
    }
}
