/*
 * A LinqToDB row recording one bureau status change of a boleto. Each [Column] property is stored
 * as it is, and the two [NotColumn] properties are typed views over integer columns, so the int is
 * always what is stored and the enum is only a cast of it.
 */
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.AdministracoesDeCredito
{
    /// <summary>
    /// One status change of a boleto at the credit bureau, with who made it and why.
    /// </summary>
    [Table(Name = "IV_IB_ArquivosAdministracaoDeCreditoHistorico")]
    public class ArquivosAdministracaoDeCreditoHistorico
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public int BoletoId { get; set; }
        [Column] public string DocumentoId { get; set; }
        [Column] public int TipoDocumentoId { get; set; }
        [Column] public int ConvenioId { get; set; }
        [Column] public int RemessaId { get; set; }
        [Column] public DateTime DataRemessa { get; set; }
        [Column] public int TipoMovimentoId { get; set; }
        /// <summary>
        /// The cast has no range check in either direction, so an unknown stored number comes back
        /// as an unnamed enum value instead of failing.
        /// </summary>
        [NotColumn]
        public EnumTipoDeMovimentoGenerico TipoMovimento
        {
            get { return (EnumTipoDeMovimentoGenerico)TipoMovimentoId; }
            set { TipoMovimentoId = (int)value; }
        }
        [Column] public int CotasAReceberId { get; set; }
        [Column] public int EmpresaId { get; set; }
        [Column] public int AdminCreditoStatus { get; set; }
        /// <summary>
        /// Works the same way as TipoMovimento: every read and write goes through the
        /// AdminCreditoStatus column.
        /// </summary>
        [NotColumn]
        public AdminCreditoStatusEnum Status
        {
            get { return (AdminCreditoStatusEnum)AdminCreditoStatus; }
            set { AdminCreditoStatus = (int)value; }
        }
        [Column] public string Mensagem { get; set; }
        [Column] public string Usuario { get; set; }
        [Column] public DateTime DataHistorico { get; set; }
    }
}
