/*
 * Builds an optional movement filter from two status flags, turning each flag that is set into its
 * integer status and keeping movements whose Status is among them.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao.Filtros;

public class FiltraMovimentoDeCartaoPorStatus : IFiltraMovimentoDeCartaoPorStatus
{
    public bool Aberto { get; set; }
    public bool Processado { get; set; }

    public Expression<Func<MovimentoDeCartao, bool>> ObterExpressaoLambdaParaFiltro()
    {
        var status = new List<int>();
        if (Aberto) status.Add((int)StatusDoMovimentoDeCartaoEnum.Aberto);
        if (Processado) status.Add((int)StatusDoMovimentoDeCartaoEnum.Processado);
        // Both flags false leaves the list empty and returns null, so no status restriction
        // applies.
        if (!status.Any())
            return null;

        // Example: Aberto and Processado both true keep movements in either status. Only Aberto
        // true keeps just the open ones.
        return e => status.Contains(e.Status);
    }
}
