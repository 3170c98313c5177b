using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos
{
    /// <summary>
    /// A card terminal, known by its serial number; where it was in use is its history, not mapped
    /// here and stored by the same serial number.
    /// </summary>
    [Table(Name = "IV_IB_EquipamentoDeCartao")]
    public class EquipamentoDeCartao
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public string NumeroSerieTerminal { get; set; }
        [Column] public string Descricao { get; set; }

        [NotColumn] public List<EquipamentoDeCartaoHistorico> Historicos { get; set; } = new List<EquipamentoDeCartaoHistorico>();
    }
}
