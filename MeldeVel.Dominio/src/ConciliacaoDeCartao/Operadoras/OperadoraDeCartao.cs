/*
 * Carries a card operator's code, name and external code under a consolidator.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras
{
    public class OperadoraDeCartao
    {
        public string ConsolidadorCodigo { get; set; }
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string CodigoExterno { get; set; }
    }
}
