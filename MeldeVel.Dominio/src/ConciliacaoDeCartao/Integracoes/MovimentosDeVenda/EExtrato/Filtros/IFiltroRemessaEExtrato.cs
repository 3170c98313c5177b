using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros
{
    /// <summary>
    /// A condition on remittances; null means the filter adds nothing.
    /// </summary>
    public interface IFiltroRemessaEExtrato
    {
        Expression<Func<RemessaEExtrato, bool>> ObterExpressaoLambdaParaFiltro();
    }
}
