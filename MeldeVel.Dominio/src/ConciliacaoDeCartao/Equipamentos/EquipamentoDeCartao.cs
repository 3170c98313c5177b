using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos
{
    /// <summary>
    /// A card terminal, known by its serial number; where it was in use is its history, stored by
    /// the same serial number. No table holds the terminals themselves: nothing reads or writes them
    /// through a repository.
    /// </summary>
    public class EquipamentoDeCartao
    {
        public int Id { get; set; }
        public string NumeroSerieTerminal { get; set; }
        public string Descricao { get; set; }

        public List<EquipamentoDeCartaoHistorico> Historicos { get; set; } = new List<EquipamentoDeCartaoHistorico>();
    }
}
