/*
 * Filter contract for BoletoAvulso that carries a settable list of company ids besides the
 * inherited predicate method.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros
{
    public interface IFiltraBoletoAvulsoPorEmpresa : IFiltraBoletoAvulso
    {
        List<int> EmpresasId { get; set; }
    }
}
