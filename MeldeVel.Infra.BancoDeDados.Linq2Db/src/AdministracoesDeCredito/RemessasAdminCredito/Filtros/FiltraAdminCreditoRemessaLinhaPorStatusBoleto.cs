/*
 * Builds an optional filter that keeps the remessa lines whose BoletoStatus matches any of the
 * chosen boleto statuses.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.Filtros;

public class FiltraAdminCreditoRemessaLinhaPorStatusBoleto : IFiltraAdminCreditoRemessaLinhaPorStatusBoleto
{
    public List<StatusDeBoletoEnum> BoletoStatus { get; set; } = [];

    public Expression<Func<AdminCreditoRemessaLinha, bool>> ObterExpressaoParaFiltro()
    {
        if (BoletoStatus == null || !BoletoStatus.Any())
            return null;

        // Each StatusDeBoletoEnum becomes its int value to match the int BoletoStatus. The copy is
        // taken at call time, so editing BoletoStatus afterwards does not alter the expression.
        var codigos = BoletoStatus.Select(valor => (int)valor).ToList();
        return e => codigos.Contains(e.BoletoStatus);
    }
}
