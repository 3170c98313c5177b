/*
 * Gives readers a lazily built FileHelpers multi-record engine, plus the reconciliation object and
 * the layout they work on.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao
{
    public abstract class BaseServicosFileHelpersConciliacaoDeCartao
    {
        private MultiRecordEngine _engineDeGeracaoDoArquivo;

        /// <summary>
        /// Engine que realiza a leitura e a serialização do arquivo de retorno de conciliação
        /// </summary>
        public MultiRecordEngine EngineDeGeracaoDoArquivo
        {
            get
            {
                // The engine is built once per instance by the subclass factory on first access,
                // then reused for every later read.
                return _engineDeGeracaoDoArquivo ?? (_engineDeGeracaoDoArquivo = CrieEngineDeGeracaoDoArquivo());
            }
        }

        public IConciliacaoCartao ConciliacaoDeCartao { get; set; }
        public ILayoutDeConciliacaoDeCartao LayoutDeConciliacaoDeCartao { get; set; }
        protected abstract MultiRecordEngine CrieEngineDeGeracaoDoArquivo();
    }
}
