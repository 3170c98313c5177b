/*
 * Filter contract for BoletoDeCobranca that adds one settable partner registration string to the
 * inherited predicate.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorInscricaoParceiro : IFiltraBoletoCobranca
    {
        string InscricaoParceiro { get; set; }
    }
}
