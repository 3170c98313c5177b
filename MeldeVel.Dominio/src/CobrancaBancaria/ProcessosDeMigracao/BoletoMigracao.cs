using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao
{
    /// <summary>
    /// A slip brought over from another system: which slip, where it came from, when and by whom.
    /// </summary>
    [Table(Name = "IV_IB_BoletoMigracao")]
    public class BoletoMigracao
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int BoletoId { get; set; }
        [Column] public int Origem { get; set; }
        [Column] public DateTime DataMigracao { get; set; }
        [Column] public string Usuario { get; set; }
    }
}
