using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;

/// <summary>
/// Base of the slip filters: each one gives its condition on the slip, or null when it adds none.
/// </summary>
public abstract class FiltroBoleto : IFiltroBoleto
{
    public abstract Expression<Func<Boleto, bool>> ObterExpressaoLambdaParaFiltro();
}
