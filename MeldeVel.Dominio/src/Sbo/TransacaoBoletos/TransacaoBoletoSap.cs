/*
 * Maps header table OBOT and line table BOT1. A line points to its header through the AbsEntry
 * column, called TransacaoId in both classes, and to a boleto through BOEAbs.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.TransacaoBoletos
{
    [Table("OBOT")]
    public class SboTransacaoBoleto
    {
        /// <summary>
        /// Marked NotColumn, so this is never read from or written to OBOT and holds only what code
        /// assigns in memory.
        /// </summary>
        [NotColumn]
        public int BoletoId { get; set; }

        [Column("AbsEntry", IsPrimaryKey = true, IsIdentity = true)]
        public int TransacaoId { get; set; }

        [Column("TransId")]
        public int TransacaoLcmId { get; set; }

        [Column("PostDate")]
        public DateTime? DataLancamento { get; set; }

        [Column("TranDate")]
        public DateTime? DataTransacao { get; set; }

        [Column("StatusTo")]
        public string Status { get; set; }
    }

    [Table("BOT1")]
    public class SboTransacaoBoletoLinha
    {
        [Column("BOENumber", IsPrimaryKey = true, IsIdentity = true)]
        public int NumeroBoleto { get; set; }

        [Column("AbsEntry")]
        public int TransacaoId { get; set; }

        [Column("BOEAbs")]
        public int BoletoId { get; set; }
    }
}
