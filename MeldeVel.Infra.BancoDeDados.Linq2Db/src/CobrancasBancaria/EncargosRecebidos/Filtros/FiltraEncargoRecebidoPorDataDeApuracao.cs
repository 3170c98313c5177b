/*
 * Builds an optional, inclusive range predicate on DataDeApuracao, returning null when neither
 * bound is set.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;

public class FiltraEncargoRecebidoPorDataDeApuracao : IFiltraEncargoRecebidoPorDataDeApuracao
{
    public DateTime? DataDeInicio { get; set; }
    public DateTime? DataDeTermino { get; set; }

    public Expression<Func<EncargoRecebido, bool>>? ObterExpressaoParaFiltro()
    {
        // With only DataDeInicio set to day 1, the result is DataDeApuracao >= day 1. With both
        // set to days 1 and 31, both bounds apply and both days are included.
        if (!DataDeInicio.HasValue && !DataDeTermino.HasValue)
            return null;
        
        if (!DataDeTermino.HasValue)
            return e => e.DataDeApuracao >= DataDeInicio;
        
        if (!DataDeInicio.HasValue)
            return e => e.DataDeApuracao <= DataDeTermino;
        
        return e => e.DataDeApuracao >= DataDeInicio && e.DataDeApuracao <= DataDeTermino;
    }
}
