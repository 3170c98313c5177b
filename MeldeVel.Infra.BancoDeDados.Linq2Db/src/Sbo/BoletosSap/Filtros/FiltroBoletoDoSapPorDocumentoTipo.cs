using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;

public class FiltroBoletoDoSapPorDocumentoTipo : IFiltroBoletoDoSapPorDocumentoTipo
{
    public List<int> DocumentoTipos { get; set; } = [];

    // The document types choose the query that runs (TodosOsBoletoReceberDoSap): no condition here.
    public Expression<System.Func<BoletoDoSap, bool>> ObterExpressaoParaFiltro() => null;
}
