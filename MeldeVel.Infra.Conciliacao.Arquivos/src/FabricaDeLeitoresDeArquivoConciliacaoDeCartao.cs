/*
 * Exposes one lazily created, shared reader factory: the first call builds it and runs the base
 * class's assembly scan, and later calls return the same instance without scanning again.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao
{
	public class FabricaDeLeitoresDeArquivoConciliacaoDeCartao :
		ManipuladorDeArquivosConciliacaoDeCartao<BaseLeitorDeArquivosConciliacaoDeCartao>
	{
		private static FabricaDeLeitoresDeArquivoConciliacaoDeCartao _fabricaDeLeitoresDeArquivosDeRetorno;

		public static FabricaDeLeitoresDeArquivoConciliacaoDeCartao ObtenhaInstancia()
		{
			return _fabricaDeLeitoresDeArquivosDeRetorno ??
                  (_fabricaDeLeitoresDeArquivosDeRetorno = new FabricaDeLeitoresDeArquivoConciliacaoDeCartao());
		}
	}
}
