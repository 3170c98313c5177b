using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao
{
    /// <summary>
    /// A note of what was done to a receipt (a reconciliation removed, a deposit undone), by whom
    /// and when.
    /// </summary>
    [Table(Name = "IV_IB_ComprovanteDeCartaoLog")]
    public class ComprovanteDeCartaoLog
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int ComprovanteId { get; set; }
        [Column] public int DepositoId { get; set; }
        [Column] public string MensagemLog { get; set; }
        [Column] public int Origem { get; set; }
        [Column] public string Usuario { get; set; }
        [Column] public DateTime DataDeCricao { get; set; }
    }
}
