/*
 * Builds a filter that keeps the print documents of one CodigoVendedor.
 */
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros
{
    public class FiltraDocumentoImpressaoPorCodigoVendedor :
        IFiltraDocumentoImpressaoPorCodigoVendedor
    {
        public int CodigoVendedor { get; set; }

        public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
        {
            // The lambda reads CodigoVendedor through this instance, so changing the property
            // before the expression is evaluated changes what it compares.
            return x => x.CodigoVendedor == CodigoVendedor;
        }
    }
}
