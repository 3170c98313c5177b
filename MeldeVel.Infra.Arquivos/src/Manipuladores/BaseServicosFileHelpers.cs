using System;
using System.Collections;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.Manipuladores
{
    /// <summary>
    /// Holds the FileHelpers engine and the layout that every generator and reader of bank files
    /// shares. The engine is created on first access and reused afterwards.
    /// </summary>
    public abstract class BaseServicosFileHelpers
    {
        private MultiRecordEngine _engineDeGeracaoDoArquivo;

        /// <summary>
        /// Engine que realiza a leitura e a escrita dos registros do arquivo
        /// </summary>
        public MultiRecordEngine EngineDeGeracaoDoArquivo =>
            _engineDeGeracaoDoArquivo ?? (_engineDeGeracaoDoArquivo = CrieEngineDeGeracaoDoArquivo());

        /// <summary>
        /// Layout handled by this class; the factories key each class by its layout code.
        /// </summary>
        public ILayoutBancario LayoutBancario { get; set; }

        protected abstract MultiRecordEngine CrieEngineDeGeracaoDoArquivo();

        /// <summary>
        /// Records of the file to write, in file order. Only generators build them; a class that
        /// only reads files does not support it.
        /// </summary>
        protected virtual IEnumerable CrieListaDeRegistros()
        {
            throw new NotSupportedException("Este layout apenas lê arquivos.");
        }

        /// <summary>
        /// Hook for layouts whose file must be adjusted on disk; by default the file is left as it
        /// is.
        /// </summary>
        public virtual void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
        }
    }
}
