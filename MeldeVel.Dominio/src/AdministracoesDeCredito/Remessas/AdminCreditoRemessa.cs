/*
 * Holds one remessa row mapped by LinqToDB to its table, with Codigo generated by the database on
 * insert. Only the members marked Column are persisted; the two lists start empty and are filled
 * outside this class.
 */
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas
{
    /// <summary>
    /// A remessa of boletos to a credit bureau under an agreement and layout. Its files and lines
    /// are not mapped; the service loads them by RemessaId.
    /// </summary>
    [Table(Name = "IV_IB_AdministracaoDeCreditoRemessa")]
    public class AdminCreditoRemessa
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public DateTime DataRemessa { get; set; }
        [Column] public int ConvenioId { get; set; }
        [Column] public int Status { get; set; }
        /// <summary>
        /// Typed view over Status: setting it writes the integer column, and any stored integer
        /// casts to the enum even if it names no member.
        /// </summary>
        [NotColumn] public RemessaCobrancaStatusEnum StatusEnum { get => (RemessaCobrancaStatusEnum)Status; set => Status = (int)value; }
        [Column] public string Usuario { get; set; }
        [Column] public int SequenciaRemessa { get; set; }
        [Column] public string LayoutRemessa { get; set; }
        [Column] public int TipoMovimentoId { get; set; }
        [Column] public DateTime? DataPeridoIncio { get; set; }
        [Column] public DateTime? DataPeridoFinal { get; set; }

        /// <summary>
        /// Starts empty rather than null, so callers may add to or loop over it before anything is
        /// loaded.
        /// </summary>
        [NotColumn] public List<AdminCreditoRemessaArquivo> Arquivos { get; set; } = new List<AdminCreditoRemessaArquivo>();
        [NotColumn] public List<AdminCreditoRemessaLinha> Linhas { get; set; } = new List<AdminCreditoRemessaLinha>();
    }
}
