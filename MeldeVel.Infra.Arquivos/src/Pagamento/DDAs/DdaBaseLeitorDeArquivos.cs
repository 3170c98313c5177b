using FileHelpers;
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs
{
    /// <summary>
    /// Base of every DDA return layout: the file is parsed into its records by the FileHelpers
    /// engine, and the layout turns them into bills on the DDA file.
    /// </summary>
    public abstract class DdaBaseLeitorDeArquivos : BaseServicosFileHelpers
    {
        /// <summary>
        /// File that receives the date and the bills read.
        /// </summary>
        public DdaArquivo DdaArquivo { get; set; }

        /// <summary>
        /// Reads the whole file; any malformed record stops the read with an exception.
        /// </summary>
        public DdaArquivo LeiaArquivo(string nomeDoArquivo)
        {
            CorrigirArquivosQuandoNecessario(nomeDoArquivo);
            EngineDeGeracaoDoArquivo.Encoding = BaseLeitorDeArquivosDeRetorno.GetEncoding(nomeDoArquivo);
            EngineDeGeracaoDoArquivo.ErrorMode = ErrorMode.ThrowException;
            var listaDeRegistros = EngineDeGeracaoDoArquivo.ReadFile(nomeDoArquivo);
            return ConvertaListaDeRegistrosEmDdaArquivo(listaDeRegistros);
        }

        protected abstract DdaArquivo ConvertaListaDeRegistrosEmDdaArquivo(object[] listaDeRegistrosDoArquivoDeRetorno);
    }
}
