/*
 * Builds an optional remittance filter on status. When StatusEnum is set, the expression keeps
 * remittances whose stored Status equals the enum's integer value.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;

public class FiltroRemessaEExtratoPorStatus : IFiltroRemessaEExtratoPorStatus
{
    public RemessaVendaCartaoStatusEnum? StatusEnum { get; set; }

    /// <summary>
    /// Compares the stored column, as StatusEnum on the remittance is not mapped.
    /// </summary>
    public Expression<Func<RemessaEExtrato, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // An unset status yields null instead of an expression.
        if (StatusEnum == null)
            return null;

        // Converting to int outside the lambda makes the expression capture a plain int. For
        // example, a member with value 2 becomes Status == 2.
        var status = (int)StatusEnum.Value;
        return e => e.Status == status;
    }
}
