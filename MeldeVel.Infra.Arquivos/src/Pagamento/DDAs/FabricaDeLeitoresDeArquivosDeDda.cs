using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs
{
    /// <summary>
    /// Pesquisar e selecionar a classe do objeto que lê cada layout de arquivo de DDA
    /// </summary>
    public class FabricaDeLeitoresDeArquivosDeDda : ManipuladorDeArquivos<DdaBaseLeitorDeArquivos>
    {
        private static FabricaDeLeitoresDeArquivosDeDda _fabricaDeLeitoresDeArquivosDeDda;

        public static FabricaDeLeitoresDeArquivosDeDda ObtenhaInstancia()
        {
            return _fabricaDeLeitoresDeArquivosDeDda ?? (_fabricaDeLeitoresDeArquivosDeDda = new FabricaDeLeitoresDeArquivosDeDda());
        }
    }
}
