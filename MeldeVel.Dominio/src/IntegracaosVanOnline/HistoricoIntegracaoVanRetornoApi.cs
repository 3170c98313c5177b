/*
 * Maps one row of the IV_IB_HistoricoIntegracaoVanRetornoApi table, holding the content sent and
 * received in one API exchange plus a size and a processing time.
 */
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.IntegracaosVanOnline
{
    [Table(Name = "IV_IB_HistoricoIntegracaoVanRetornoApi")]
    public class HistoricoIntegracaoVanRetornoApi
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column]
        public string ConteudoRetorno { get; set; }
        [Column]
        public DateTime DataProcesso { get; set; }
        [Column]
        public long TamanhoArquivo { get; set; }

        [Column]
        public string ConteudoEnvio { get; set; }
        /// <summary>
        /// Foreign key to the parent HistoricoIntegracaoVanApi.Id.
        /// </summary>
        [Column]
        public int HistoricoIntegracaoId { get; set; }
    }
}
