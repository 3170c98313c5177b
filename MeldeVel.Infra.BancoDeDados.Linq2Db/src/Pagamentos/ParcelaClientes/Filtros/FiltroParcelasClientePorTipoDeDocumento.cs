/*
 * Keeps customer instalments whose CodigoDoTipoDeDocumento is among the chosen document types. A
 * null or empty list returns null, so no condition is added.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes.Filtros;

public class FiltroParcelasClientePorTipoDeDocumento : IFiltroParcelasClientePorTipoDeDocumento
{
    public List<TiposDeDocumentosDaParcelaClienteEnum> TiposDeDocumentosDaParcelas { get; set; } = [];

    public Expression<Func<ParcelaCliente, bool>> ObterExpressaoLambdaParaFiltro()
    {
        if (TiposDeDocumentosDaParcelas == null || !TiposDeDocumentosDaParcelas.Any())
            return null;

        // The enum values are turned into int codes once, here, because the instalment holds the
        // type as an int. The lambda captures this copied list.
        var codigos = TiposDeDocumentosDaParcelas.Select(valor => (int)valor).ToList();
        return e => codigos.Contains(e.CodigoDoTipoDeDocumento);
    }
}
