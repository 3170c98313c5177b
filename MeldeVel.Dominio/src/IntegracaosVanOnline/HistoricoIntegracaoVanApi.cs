/*
 * Maps one row of the IV_IB_HistoricoIntegracaoVanApi table through LinqToDB, recording the bank
 * account, dates, user, status, file and processing log of a single run. Status and ProcessoVan
 * are stored as integers and exposed through enum-typed views that cast in both directions.
 * Arquivo and HistoricoRetornosApi are marked NotColumn, so the mapper never loads or saves them;
 * the caller must fill them.
 */
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.IntegracaosVanOnline.Enums;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.IntegracaosVanOnline
{
    [Table(Name = "IV_IB_HistoricoIntegracaoVanApi")]
    public class HistoricoIntegracaoVanApi
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column]
        public int Status { get; set; }
        /// <summary>
        /// Plain cast with no range check: an integer in Status that matches no
        /// StatusProcessamentoVanEnum member still comes back as an undefined enum value, and
        /// setting the enum overwrites Status.
        /// </summary>
        [NotColumn]
        public StatusProcessamentoVanEnum StatusEnum
        {
            get { return (StatusProcessamentoVanEnum)Status; }
            set { Status = (int)value; }
        }
        [Column]
        public string CodigoApi { get; set; }

        [Column]
        public string Banco { get; set; }
        [Column]
        public string Agencia { get; set; }
        [Column]
        public string Contabancaria { get; set; }
        [Column]
        public DateTime DataProcesso { get; set; }
        [Column]
        public DateTime DataArquivo { get; set; }

        [Column]
        public string Usuario { get; set; }
        [Column]
        public int ProcessoVan { get; set; }
        /// <summary>
        /// Same cast pattern as StatusEnum, backed by the ProcessoVan column.
        /// </summary>
        [NotColumn]
        public ProcessoVanEnum ProcessoVanEnum
        {
            get { return (ProcessoVanEnum)ProcessoVan; }
            set { ProcessoVan = (int)value; }
        }
        [Column]
        public int ArquivoId { get; set; }
        /// <summary>
        /// Only ArquivoId is persisted; this object is not loaded with the row and must be attached
        /// separately.
        /// </summary>
        [NotColumn]
        public Arquivo Arquivo { get; set; }
        [Column]
        public int ContratoId { get; set; }
        [Column]
        public string NomeDoArquivo { get; set; }
        [Column]
        public string DiretorioDoArquivo { get; set; }

        [Column]
        public bool ErroProcessamento { get; set; }
        [Column]
        public string LogProcessamento { get; set; }
        /// <summary>
        /// Child rows point back to this record through
        /// HistoricoIntegracaoVanRetornoApi.HistoricoIntegracaoId; this list is not mapped.
        /// </summary>
        [NotColumn]
        public List<HistoricoIntegracaoVanRetornoApi> HistoricoRetornosApi { get; set; }
    }
}
