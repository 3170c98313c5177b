using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos
{
    /// <summary>
    /// Where a card terminal (by serial number) was in use from DataInicial to DataFinal (open when
    /// null): the project its movements go to.
    /// </summary>
    [Table(Name = "IV_IB_EquipamentoDeCartaoHistorico")]
    public class EquipamentoDeCartaoHistorico
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public string NumeroSerieTerminal { get; set; }
        [Column] public string Projeto { get; set; }
        [Column] public DateTime DataInicial { get; set; }
        [Column] public DateTime? DataFinal { get; set; }
        [Column] public string Observacao { get; set; }
    }
}
