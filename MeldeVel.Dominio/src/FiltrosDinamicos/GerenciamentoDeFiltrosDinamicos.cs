using System.Collections.Generic;

namespace MeldeVel.Dominio.FiltrosDinamicos
{
    /// <summary>
    /// One batch of changes to a screen's filters: the codes to remove and the new names by code.
    /// </summary>
    public class GerenciamentoDeFiltrosDinamicos
    {
        public string Tela { get; set; }
        public List<int> CodigosRemovidos { get; set; } = new List<int>();
        public Dictionary<int, string> NomesAlterados { get; set; } = new Dictionary<int, string>();
    }
}
