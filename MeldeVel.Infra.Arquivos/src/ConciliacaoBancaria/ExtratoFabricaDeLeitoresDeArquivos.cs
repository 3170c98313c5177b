/*
 * Keeps one process-wide reader factory, created on the first ObtenhaInstancia call. Creating it
 * scans the assembly for reader types once, and each later request builds a fresh reader from that
 * cached map.
 */
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
	public class ExtratoFabricaDeLeitoresDeArquivos : ExtratoManipuladorDeArquivos<ExtratoBaseLeitorDeArquivos>
	{
		private static ExtratoFabricaDeLeitoresDeArquivos _fabricaDeLeitoresDeArquivosDeDda;

		public static ExtratoFabricaDeLeitoresDeArquivos ObtenhaInstancia()
		{
			return _fabricaDeLeitoresDeArquivosDeDda ?? (_fabricaDeLeitoresDeArquivosDeDda = new ExtratoFabricaDeLeitoresDeArquivos());
		}

		public ExtratoBaseLeitorDeArquivos CrieLeitorDeArquivosDeDda(ILayoutDeExtrato codigoDoLayout)
		{
			return CrieManipuladorDeArquivo(codigoDoLayout);
		}
	}
}
