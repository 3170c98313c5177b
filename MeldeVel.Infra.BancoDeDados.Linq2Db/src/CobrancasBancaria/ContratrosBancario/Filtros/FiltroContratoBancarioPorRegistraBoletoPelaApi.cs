/*
 * Builds the contract condition on RegistrarBoletoOnlineApi; unlike the list filters it never
 * returns null, so an unset flag, false by default, keeps only contracts with it off.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;

public class FiltroContratoBancarioPorRegistraBoletoPelaApi : IFiltroContratoBancarioPorRegistraBoletoPelaApi
{
    public bool RegistraBoletoPelaApi { get; set; }

    public Expression<Func<ContratoBancario, bool>> ObterExpressaoParaFiltro()
    {
        return e => e.RegistrarBoletoOnlineApi == RegistraBoletoPelaApi;
    }
}
