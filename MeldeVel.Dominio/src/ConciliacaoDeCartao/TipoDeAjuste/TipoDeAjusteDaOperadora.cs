/*
 * Maps an adjustment type code used by one operator of a consolidator to its description.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeAjuste
{
    public class TipoDeAjusteDaOperadora
    {
        public int    Id { get; set; }
        public string ConsolidadorCodigo { get; set; }
        public string OperadoraCodigo { get; set; }
        public string Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
