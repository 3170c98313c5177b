using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorIdDocumento : IFiltraBoletoCobrancaPorIdDocumento
{
    public List<IdDoDocumento> IdsDoDocumento { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (IdsDoDocumento == null || !IdsDoDocumento.Any())
            return null;

        // A slip belongs to a document by its id and its SAP object type, stored with the sign of
        // the object as TipoDeDocumento, so the type is compared by its absolute value.
        var chaves = IdsDoDocumento.Select(id => id.DocumentoId + "-" + id.TipoDoDocumento).ToList();
        return e => chaves.Contains(e.DocumentoId.ToString() + "-" + Math.Abs(e.TipoDeDocumento).ToString());
    }
}
