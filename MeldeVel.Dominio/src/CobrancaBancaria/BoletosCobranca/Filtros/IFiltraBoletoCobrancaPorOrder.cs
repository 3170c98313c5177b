/*
 * Filter contract for BoletoDeCobranca that carries a TipoOrdenacaoEnum value from the Comum
 * namespace.
 */
using MeldeVel.Dominio.Comum;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorOrder : IFiltraBoletoCobranca
    {
        TipoOrdenacaoEnum TipoOrdenacao { get; set; }
    }
}
