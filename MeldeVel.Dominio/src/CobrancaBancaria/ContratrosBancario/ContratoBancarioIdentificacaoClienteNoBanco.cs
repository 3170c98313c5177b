/*
 * LinqToDB mapping that links a business partner of a bank contract to the identifier the bank
 * uses for that customer. It also stores the Excluido flag with its inclusion and exclusion dates,
 * the Uf, and recurrence data. BoletoId is NotColumn, so it lives only in memory.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table("IV_IB_ContractBankCustomerIdBank")]
    public class ContratoBancarioIdentificacaoClienteNoBanco
    {
        [Column, PrimaryKey, Identity] public int Id { get; set; }
        [Column("ContractBank")] public int ContratoId { get; set; }
        [Column("CardCode")] public string ParceiroCodigo { get; set; }
        [Column("CustomerIdEmp")] public string ClienteNaEmpresa { get; set; }
        [Column("CardName")] public string NomeDoCliente { get; set; }
        [Column("CustomerIdBank")] public string ClienteNoBanco { get; set; }
        /// <summary>
        /// Both dates are nullable, so a row can have no inclusion or exclusion date recorded.
        /// </summary>
        [Column("DateOfInclusion")] public DateTime? DataDeInclusao { get; set; }
        [Column("Excluded")] public bool Excluido { get; set; }
        [Column("DateOfExclusion")] public DateTime? DataDeExclusao { get; set; }
        [Column] public string Uf { get; set; }
        [NotColumn] public int BoletoId { get; set; }
        [Column] public string RecorrenciaId { get; set; }
        [Column] public int RecorrenciaStatus { get; set; }
        /// <summary>
        /// Typed view over RecorrenciaStatus, which is the stored integer. The cast does not
        /// validate, so a stored number with no matching StatusRecorrenciaEnum member comes back as
        /// that raw value.
        /// </summary>
        [NotColumn] public StatusRecorrenciaEnum RecorrenciaStatusEnum { get => (StatusRecorrenciaEnum)RecorrenciaStatus; set => RecorrenciaStatus = (int)value; }
    }
}
