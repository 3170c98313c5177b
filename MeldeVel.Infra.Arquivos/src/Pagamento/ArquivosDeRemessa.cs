using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.Pagamento
{
    /// <summary>
    /// Pesquisar e selecionar a classe do objeto que gera os registros de cada layout de arquivo de remessa
    /// </summary>
    public class ArquivosDeRemessa : ManipuladorDeArquivos<BaseGeradorDeArquivoDeRemessa>
    {
        private static ArquivosDeRemessa _arquivosDeRemessa;

        public static ArquivosDeRemessa ObtenhaInstancia()
        {
            return _arquivosDeRemessa ?? (_arquivosDeRemessa = new ArquivosDeRemessa());
        }
    }
}
