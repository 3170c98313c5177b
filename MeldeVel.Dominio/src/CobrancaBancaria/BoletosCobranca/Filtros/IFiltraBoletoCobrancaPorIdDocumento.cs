/*
 * Filter contract for BoletoDeCobranca keyed by a list of IdDoDocumento values from Sbo.Documentos
 * rather than plain integers.
 */
using MeldeVel.Dominio.Sbo.Documentos;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorIdDocumento : IFiltraBoletoCobranca
    {
        List<IdDoDocumento> IdsDoDocumento { get; set; }
    }

}
