/*
 * Links an adjustment reason code to an adjustment type code for one operadora.
 */
namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public class TipoMotivoAjusteCartao
    {
        public string MotivoAjuste { get; set; }
        public string TipoAjuste { get; set; }
        public string Operadora { get; set; }
    }
}
