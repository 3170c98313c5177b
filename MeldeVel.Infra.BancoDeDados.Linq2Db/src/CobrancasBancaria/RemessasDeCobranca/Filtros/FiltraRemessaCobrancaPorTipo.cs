/*
 * Limits remittances to one occurrence type by exact match on Ocorrencia. A null or empty
 * TipoOcorrencia gives null, so the filter adds no condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros;

public class FiltraRemessaCobrancaPorTipo : IFiltraRemessaCobrancaPorTipo
{
    public string TipoOcorrencia { get; set; }

    public Expression<Func<RemessaCobranca, bool>> ObterExpressaoParaFiltro()
    {
        if (string.IsNullOrEmpty(TipoOcorrencia))
            return null;

        return e => e.Ocorrencia == TipoOcorrencia;
    }
}
