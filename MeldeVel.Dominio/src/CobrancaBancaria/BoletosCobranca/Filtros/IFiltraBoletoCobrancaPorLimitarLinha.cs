/*
 * Filter contract for BoletoDeCobranca that carries a single integer LimiteRegistro besides the
 * predicate.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorLimitarLinha : IFiltraBoletoCobranca
    {
        int LimiteRegistro { get; set; }
    }
}
