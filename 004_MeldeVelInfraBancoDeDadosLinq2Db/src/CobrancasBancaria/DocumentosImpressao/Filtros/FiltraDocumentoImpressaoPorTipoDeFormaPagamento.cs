using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.FormasDePagamento;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorTipoDeFormaPagamento : IFiltraDocumentoImpressaoPorTipoDeFormaPagamento
{
    public List<MeiosDaFormaDePagamento> TiposDaFormaDePagameto { get; set; } = [];

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (TiposDaFormaDePagameto == null || !TiposDaFormaDePagameto.Any())
            return null;

        return e => TiposDaFormaDePagameto.Contains(e.MeioDePagamento);
    }
}
