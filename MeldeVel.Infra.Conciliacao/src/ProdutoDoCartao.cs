/*
 * Record for one card product: its code, description, operadora code and an external code.
 */
namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
    public class ProdutoDoCartao
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public string Operadora { get; set; }
        public string CodigoExterno { get; set; }
    }
}
