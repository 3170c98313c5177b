/*
 * Filter contract for BoletoDeCobranca that adds one settable invoice serial string to the
 * inherited predicate.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorSerialNota: IFiltraBoletoCobranca
    {
        string SerialNota { get; set; }
    }
}
