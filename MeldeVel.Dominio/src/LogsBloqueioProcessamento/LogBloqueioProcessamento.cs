/*
 * Maps one row of IV_IB_LogBloqueioProcessamento. Codigo is an identity primary key assigned by
 * the database. ObjetoId is a string, so ServicoDeLogBloqueioProcessamento stores integer ids as
 * text.
 */
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.LogsBloqueioProcessamento
{
    [Table("IV_IB_LogBloqueioProcessamento")]
    public class LogBloqueioProcessamento
    {
        [Column, PrimaryKey, Identity]
        public int Codigo { get; set; }
        [Column]
        public string ObjetoId { get; set; }
        [Column]
        public string Processo { get; set; }
        [Column]
        public string MensagemLog { get; set; }
        [Column]
        public string Usuario { get; set; }
        [Column]
        public DateTime DataHora { get; set; }
    }
}
