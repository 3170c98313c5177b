using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorOrigemRenegociacao : IFiltraDocumentoImpressaoPorOrigemRenegociacao
{
    public bool OrigemRenegociacao { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        // The repository reads this flag to list renegotiated documents; it adds no condition.
        return null;
    }
}
