/*
 * Builds the filter that keeps the cheque custody returns of one contract; the returns repository
 * ANDs it with other filters.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos.Filtros;

public class FiltraCustodiaDeChequeRetornoPorContrato : IFiltraCustodiaDeChequeRetornoPorContrato
{
    public int ContratoId { get; set; }

    public Expression<Func<CustodiaDeChequeRetorno, bool>> ObterExpressaoParaFiltro()
    {
        // The lambda captures this object, so ContratoId is read when the query is translated.
        // Even the default 0 yields a condition.
        return e => e.ContratoId == ContratoId;
    }
}
