/*
 * Filter contract for BoletoDeCobranca that carries a single integer contract id.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorContrato : IFiltraBoletoCobranca
    {
        int ContratoId { get; set; }
    }
}
