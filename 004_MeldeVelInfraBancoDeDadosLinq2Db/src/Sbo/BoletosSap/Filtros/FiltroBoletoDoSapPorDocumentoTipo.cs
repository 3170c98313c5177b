using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap.Filtros;

public class FiltroBoletoDoSapPorDocumentoTipo : IFiltroBoletoDoSapPorDocumentoTipo
{
    public List<int> DocumentoTipos { get; set; } = [];

    public Expression<System.Func<BoletoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        if (DocumentoTipos == null || !DocumentoTipos.Any())
            return null;

        return e => DocumentoTipos.Contains(e.DocumentoTipo);
    }
}
