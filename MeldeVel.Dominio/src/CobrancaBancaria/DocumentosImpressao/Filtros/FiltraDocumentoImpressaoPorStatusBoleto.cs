/*
 * Supplies an expression that matches print documents whose StatusBoleto equals StatusBoeSap.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public class FiltraDocumentoImpressaoPorStatusBoleto : IFiltraDocumentoImpressaoPorStatusBoleto
    {
        public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
        {
            // The lambda captures this, so StatusBoeSap is read when the expression is evaluated,
            // not when it is built.
            return d => d.StatusBoleto == this.StatusBoeSap;
        }
        public int StatusBoeSap { get; set; }
    }
}
