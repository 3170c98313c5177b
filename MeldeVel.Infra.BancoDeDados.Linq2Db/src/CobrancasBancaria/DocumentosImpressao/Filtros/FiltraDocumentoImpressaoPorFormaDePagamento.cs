/*
 * Builds an exact-equality predicate on the document's FormaDePagamento; null or empty text
 * returns null, so no condition on the payment method is produced.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorFormaDePagamento : IFiltraDocumentoImpressaoPorFormaDePagamento
{
    public string FormaDePagamento { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(FormaDePagamento))
            return null;

        return e => e.FormaDePagamento == FormaDePagamento;
    }
}
