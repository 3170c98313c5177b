/*
 * A singleton factory that picks the return-file reader for a given layout through the inherited
 * CrieManipuladorDeArquivo.
 */
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.Pagamento
{
    /// <summary>
    /// Pesquisar e selecionar a class do objeto que gera os registros de cada layout de arquivo de retorno
    /// </summary>
    public class FabricaDeLeitoresDeArquivosDeRetorno : ManipuladorDeArquivos<BaseLeitorDeArquivosDeRetorno>
    {
        private static FabricaDeLeitoresDeArquivosDeRetorno _fabricaDeLeitoresDeArquivosDeRetorno;

        public static FabricaDeLeitoresDeArquivosDeRetorno ObtenhaInstancia()
        {
            // The instance is created on the first call, and the same one is returned afterwards.
            return _fabricaDeLeitoresDeArquivosDeRetorno ?? (_fabricaDeLeitoresDeArquivosDeRetorno = new FabricaDeLeitoresDeArquivosDeRetorno());
        }

        /// <summary>
        /// A thin alias for CrieManipuladorDeArquivo. Despite its name, the parameter is a layout
        /// object.
        /// </summary>
        public BaseLeitorDeArquivosDeRetorno CrieLeitorDeArquivosDeRetorno(ILayoutDePagamento codigoDoLayout)
        {
            return CrieManipuladorDeArquivo(codigoDoLayout);
        }
    }
}
