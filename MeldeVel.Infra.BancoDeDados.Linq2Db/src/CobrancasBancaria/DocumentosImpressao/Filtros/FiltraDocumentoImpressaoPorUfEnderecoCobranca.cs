/*
 * Builds an equality predicate on the billing-address state code of each document; null or empty
 * CodigoDoEstado returns null, so no condition on the state is produced.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorUfEnderecoCobranca : IFiltraDocumentoImpressaoPorUfEnderecoCobranca
{
    public string CodigoDoEstado { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(CodigoDoEstado))
            return null;

        return e => e.CodEstadoEnderecoCobranca == CodigoDoEstado;
    }
}
