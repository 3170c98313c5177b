/*
 * Maps a credit status code used by one operator of a consolidator to its description.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeCredito
{
    public class StatusDeCreditoDaOperadora
    {
        public int    Id { get; set; }
        public string ConsolidadorCodigo { get; set; }
        public string OperadoraCodigo { get; set; }
        public string Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
