/*
 * Builds a fixed filter, with no settings, that drops print documents whose TotalDocumento is
 * exactly zero. Negative totals still pass.
 */
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using System;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros
{
    public class FiltraDocumentoImpressaoPorComValor : IFiltraDocumentoImpressaoPorComValor
    {
        public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
        {
            return d => d.TotalDocumento != 0;
        }
    }
}
