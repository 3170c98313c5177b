/*
 * Restricts remittances to one contract. Unlike the other remittance filters, it never returns
 * null, so a ContratoId of 0 still adds the condition ContratoId == 0.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros;

public class FiltraRemessaCobrancaPorContrato : IFiltraRemessaCobrancaPorContrato
{
    public int ContratoId { get; set; }

    public Expression<Func<RemessaCobranca, bool>> ObterExpressaoParaFiltro()
    {
        return e => e.ContratoId == ContratoId;
    }
}
