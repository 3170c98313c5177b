/*
 * Filter contract for BoletoDeCobranca that carries one project string.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorProjeto: IFiltraBoletoCobranca
    {
        string Projeto { get; set; }
    }
}
