using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas.Filtros;

public class FiltroPorStatusDaParcela : IFiltroPorStatusDaParcela
{
    public bool ParcelasAbertas { get; set; }
    public bool ParcelasFechadas { get; set; }

    public Expression<Func<Parcela, bool>> ObterExpressaoLambdaParaFiltro()
    {
        var codigoDoStatus = new Parcela { Status = ParcelasAbertas ? StatusDaParcela.Aberto : StatusDaParcela.Fechado }.CodigoDoStatusDaParcela;
        return e => e.CodigoDoStatusDaParcela == codigoDoStatus;
    }
}
