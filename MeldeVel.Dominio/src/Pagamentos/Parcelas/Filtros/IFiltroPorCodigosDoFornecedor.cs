/*
 * Adds a settable list of supplier code strings to the base installment filter, so several
 * suppliers can be matched.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
public interface IFiltroPorCodigosDoFornecedor : IFiltroDaParcela
{
    List<string> CodigosDoFornecedor { get; set; }
}
