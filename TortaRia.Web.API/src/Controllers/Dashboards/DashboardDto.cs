
/*
 * Carries five Dashboard values side by side, one property per Cobranca state, with no logic of
 * its own.
 */
namespace TortaRia.Web.API.Controllers.Dashboards;

public class DashboardDto
{
    public Dashboard CobrancaEmAberto { get; set; }
    public Dashboard CobrancaEmAtraso { get; set; }
    public Dashboard CobrancaInadimplente { get; set; }
    public Dashboard CobrancaLiquidada { get; set; }
    public Dashboard CobrancaEmProtesto { get; set; }
    
}
