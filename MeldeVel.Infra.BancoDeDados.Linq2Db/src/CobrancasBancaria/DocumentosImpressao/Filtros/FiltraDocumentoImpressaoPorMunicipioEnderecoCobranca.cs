/*
 * Builds an equality predicate on the billing-address municipality code of each document; null or
 * empty CodigoMunicipio returns null, so no condition on the municipality is produced.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorMunicipioEnderecoCobranca : IFiltraDocumentoImpressaoPorMunicipioEnderecoCobranca
{
    public string CodigoMunicipio { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(CodigoMunicipio))
            return null;

        return e => e.CodMunicipioEnderecoCobranca == CodigoMunicipio;
    }
}
