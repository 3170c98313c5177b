/*
 * Maps one row of table IV_IB_AdministracaoDeCreditoRetorno through LinqToDB attributes. The row
 * holds a returned file's status, convenio, date, processing log and attempt count, with its
 * occurrences kept in an in-memory list.
 */
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    [Table(Name = "IV_IB_AdministracaoDeCreditoRetorno")]
    public class AdminCreditoRetorno
    {
        public AdminCreditoRetorno()
        {
            // Starts with an empty list, so callers can add occurrences without a null check.
            Ocorrencias = new List<AdminCreditoRetornoOcorrencia>();
        }

        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public int StatusId { get; set; }
        /// <summary>
        /// Reads and writes StatusId, so both views always agree. An integer with no matching enum
        /// member still casts without error.
        /// </summary>
        [NotColumn]
        public AdminCreditoRetornoStatusEnum StatusEnum
        {
            get { return (AdminCreditoRetornoStatusEnum)StatusId; }
            set { StatusId = (int)value; }
        }
        [Column] public int ConvenioId { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public DateTime DataArquivo { get; set; }
        [Column] public bool ErroProcessamento { get; set; }
        [Column] public string UsuarioProcesso { get; set; }
        [Column] public string LogDoProcessamento { get; set; }
        [Column] public int NrTentativaProcessamento { get; set; }

        [Column] public int TipoMovimentoId { get; set; }

        /// <summary>
        /// Not mapped, so LinqToDB leaves it out of reads and writes, and it must be filled
        /// separately.
        /// </summary>
        [NotColumn]
        public List<AdminCreditoRetornoOcorrencia> Ocorrencias { get; set; }

        [Column] public int VinculadoRemConcilacao { get; set; }
    }
}
