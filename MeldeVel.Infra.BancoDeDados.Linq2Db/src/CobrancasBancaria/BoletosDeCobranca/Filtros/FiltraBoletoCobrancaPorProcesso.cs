/*
 * Picks, for each service process, the billing-slip condition that process works on.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorProcesso : IFiltraBoletoCobrancaPorProcesso
{
    public ProcessoDoServicoEnum ProcessoDoServico { get; set; }

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // Each service process takes the slips it has not handled yet.
        switch (ProcessoDoServico)
        {
            // Slip generation keeps only slips flagged BoletoSalvoPeloServico.
            case ProcessoDoServicoEnum.GeracaoDeBoleto:
                return e => e.BoletoSalvoPeloServico;
            case ProcessoDoServicoEnum.EnviarEmail:
                // The e-mail, print and DANFE processes each keep slips whose own counter is still
                // zero. A slip sent once is no longer picked by that process but may still be
                // picked by the others.
                return e => e.NrEmailEnviado == 0;
            case ProcessoDoServicoEnum.ImprimirBoleto:
                return e => e.NrImpressao == 0;
            case ProcessoDoServicoEnum.ImprimirDanfe:
                return e => e.NrDanfeEnviado == 0;
            // Any other process value gives null and so no condition.
            default:
                return null;
        }
    }
}
