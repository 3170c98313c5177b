/*
 * Filter contract for BoletoDeCobranca that holds a list of nosso número strings, despite its
 * singular property name.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorNossoNumero : IFiltraBoletoCobranca
    {
        List<string> NossoNumero { get; set; }
    }
}
