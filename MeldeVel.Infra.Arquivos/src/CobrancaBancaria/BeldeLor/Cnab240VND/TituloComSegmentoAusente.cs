/*
 * A record made only of strings that pairs a title's NossoNumero, lote and Segment K sequence with
 * the name of the absent segment.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND
{
	public class TituloComSegmentoAusente
	{
		public string NossoNumero { get; set; }

		public string LoteDeServico { get; set; }

		public string SequencialDoSegmentoK { get; set; }

		public string SegmentoAusente { get; set; }
	}
}
