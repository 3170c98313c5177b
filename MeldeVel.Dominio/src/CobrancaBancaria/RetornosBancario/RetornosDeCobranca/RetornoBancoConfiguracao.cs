/*
 * Maps one row of the bank return configuration table through LinqToDB, tying a bank's occurrence
 * code and slip modality to the situation and slip status it sets. Motivos and the two enum
 * properties are not columns; the enum properties read and write the same int columns, so setting
 * either side changes the other.
 */
using System.Collections.Generic;
using LinqToDB.Mapping;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// What an occurrence code of a bank's return does to a slip of a modality: the situation and
    /// status it gets; the reasons (Motivos) may refine it.
    /// </summary>
    [Table(Name = "IV_IB_ReturnOfBankConfiguration")]
    public class RetornoBancoConfiguracao
    {
        public RetornoBancoConfiguracao()
        {
            // Motivos starts as an empty list, so reasons can be added without a null check; it is
            // not stored with the row.
            Motivos = new List<RetornoBancoConfiguracaoMotivo>();
        }

        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("Bank")] public int BancoId { get; set; }
        [Column("OccurrenceCode")] public string OcorrenciaCodigo { get; set; }
        [Column("OccurrenceName")] public string OcorrenciaNome { get; set; }
        [Column("Situation")] public int Situacao { get; set; }
        [Column("ModeId")] public int ModalidadeId { get; set; }
        [Column("BoeStatusId")] public int BoletoStatus { get; set; }

        [NotColumn] public List<RetornoBancoConfiguracaoMotivo> Motivos { get; set; }

        [NotColumn]
        public ModalidadeDeBoletoEnum ModalidadeEnum
        {
            // The cast has no range check, so a stored number outside the enum still comes back as
            // an enum value.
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
