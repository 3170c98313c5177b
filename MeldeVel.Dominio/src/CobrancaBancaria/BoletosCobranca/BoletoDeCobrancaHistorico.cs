/*
 * Maps one row of the IV_IB_BillOfExchangeHist table through LinqToDB: each mapped property reads
 * and writes the column named in its attribute, and the columns without a name use the property's
 * own name. NotColumn members are neither read nor written. The two enum views share storage with
 * Status and TipoDeAmbiente, so only the integers reach the table.
 */
using System;
using LinqToDB.Mapping;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// One event in the life of a slip: its status and situation then, who did it and the
    /// messages, including what was sent to and received from a bank API.
    /// </summary>
    [Table(Name = "IV_IB_BillOfExchangeHist")]
    public class BoletoDeCobrancaHistorico
    {
        /// <summary>
        /// Identity key: the database assigns it on insert, so a newly built entry holds 0 here.
        /// </summary>
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column("BillOfExchange")] public int BoletoId { get; set; }
        [Column("Status")] public int Status { get; set; }
        /// <summary>
        /// Casts without a range check, so a stored number with no enum member still comes back as
        /// that number; setting the view writes Status.
        /// </summary>
        [NotColumn] public StatusDeBoletoEnum StatusEnum { get => (StatusDeBoletoEnum)Status; set => Status = (int)value; }
        [Column("Situation")] public int Situacao { get; set; }
        [Column("AutoComments")] public string Mensagem { get; set; }
        [Column("Comments")] public string Obervacao { get; set; }
        [Column("UserName")] public string Usuario { get; set; }
        [Column("DateCreate")] public DateTime Data { get; set; }
        [Column("DocType")] public int TipoDocumento { get; set; }
        [Column("DocEntry")] public int DocContasReceber { get; set; }
        [Column("CompanyId")] public int EmpresaId { get; set; }
        /// <summary>
        /// Nullable, so an entry that was never sent keeps null instead of a default date.
        /// </summary>
        [Column] public DateTime? DataDeEnvio { get; set; }
        [Column] public int TipoDeAmbiente { get; set; }
        [Column] public int TemplateId { get; set; }
        [Column] public bool ErroEnvioEmailTemplate { get; set; }
        [Column] public string OcorrenciaBanco { get; set; }
        [Column] public string JsonEnviadoNaApi { get; set; }
        [Column] public string JsonRetornoApi { get; set; }

        [NotColumn] public string SituacaoDescricao { get; set; }
        [NotColumn] public string EmpresaDescricao { get; set; }

        [NotColumn]
        public EnumTipoAmbienteProcessoApi TipoDeAmbienteEnum
        {
            get => (EnumTipoAmbienteProcessoApi)TipoDeAmbiente;
            set => TipoDeAmbiente = (int)value;
        }
    }
}
