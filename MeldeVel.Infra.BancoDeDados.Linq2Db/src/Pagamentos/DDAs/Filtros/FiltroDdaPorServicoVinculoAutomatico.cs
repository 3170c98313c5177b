using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs.Filtros;

public class FiltroDdaPorServicoVinculoAutomatico : IFiltroDdaPorServicoVinculoAutomatico
{
    public ProcessoDdaServicoEnum ProcessoDdaServicoEnum { get; set; }

    public Expression<Func<Dda, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The linking service takes the titles it has not processed yet; otherwise no condition.
        if (ProcessoDdaServicoEnum != ProcessoDdaServicoEnum.ServicoVinculo)
            return null;

        return e => !e.VinculoAutomaticoServico;
    }
}
