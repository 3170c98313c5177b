/*
 * Record for one adjustment reason: its code, description and operadora code.
 */
namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public class MotivoAjusteCartao
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public string Operadora { get; set; }
    }
}
