/*
 * Filter contract for BoletoDeCobranca that carries one ProcessoDoServicoEnum value, taken from
 * the CobrancaBancaria.Servicos namespace, besides the predicate.
 */
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    public interface IFiltraBoletoCobrancaPorProcesso : IFiltraBoletoCobranca
    {
        ProcessoDoServicoEnum ProcessoDoServico { get; set; }
    }
}
