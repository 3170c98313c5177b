/*
 * Record for one credit status: its code, description and operadora code.
 */
namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
    public class StatusDoCreditoCartao
	{
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public string Operadora { get; set; }
    }
}
