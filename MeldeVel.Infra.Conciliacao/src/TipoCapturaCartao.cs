/*
 * Record for one capture type: its code, description and operadora code.
 */
namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public class TipoCapturaCartao
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public string Operadora { get; set; }
    }
}
