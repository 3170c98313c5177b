/*
 * CSV import base class that holds a FileHelpers MultiRecordEngine, built once on first access
 * through the subclass's CrieEngineDeGeracaoDoArquivo, and a settable layout object that
 * subclasses share.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
    public abstract class BaseServicosFileHelpersImportacaoCsv
    {
        private MultiRecordEngine _engineDeGeracaoDoArquivo;
        protected abstract MultiRecordEngine CrieEngineDeGeracaoDoArquivo();

        public MultiRecordEngine EngineDeGeracaoDoArquivo =>
            _engineDeGeracaoDoArquivo ?? (_engineDeGeracaoDoArquivo = CrieEngineDeGeracaoDoArquivo());

        public LayoutLeitorBoletoImportacao LayoutLeitorBoletoImportacao { get; set; }
    }
}
