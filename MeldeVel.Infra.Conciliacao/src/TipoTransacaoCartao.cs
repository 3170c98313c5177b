/*
 * Record for one transaction type: its code, description and operadora code.
 */
namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public class TipoTransacaoCartao
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public string Operadora { get; set; }
    }
}
