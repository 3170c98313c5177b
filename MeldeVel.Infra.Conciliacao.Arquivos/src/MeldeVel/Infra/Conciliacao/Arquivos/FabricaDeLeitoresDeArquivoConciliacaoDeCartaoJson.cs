/*
 * Provides one shared factory for JSON reconciliation readers, created on the first call to
 * ObtenhaInstancia; reader building comes from the generic base class.
 */
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos
{
    public class FabricaDeLeitoresDeArquivoConciliacaoDeCartaoJson : ManipuladorDeArquivosConciliacaoDeCartaoJson<BaseLeitorDeArquivosConciliacaoDeCartaoJson>
    {
        private static FabricaDeLeitoresDeArquivoConciliacaoDeCartaoJson _fabricaDeLeitoresDeArquivosDeRetorno;

        public static FabricaDeLeitoresDeArquivoConciliacaoDeCartaoJson ObtenhaInstancia()
        {
            // The instance is cached in a static field and returned on every later call.
            return _fabricaDeLeitoresDeArquivosDeRetorno ??
                   (_fabricaDeLeitoresDeArquivosDeRetorno = new FabricaDeLeitoresDeArquivoConciliacaoDeCartaoJson());
        }
    }
}
