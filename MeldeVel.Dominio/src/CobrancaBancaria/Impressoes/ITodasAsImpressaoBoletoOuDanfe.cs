/*
 * Declares printing of boletos or DANFEs, either directly or as files, both driven by one
 * ImpressaoParametro.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Impressoes
{
    public interface ITodasAsImpressaoBoletoOuDanfe
    {
        void Imprimir(ImpressaoParametro parametro);
        void ImprimirArquivos(ImpressaoParametro parametro);
    }
}
