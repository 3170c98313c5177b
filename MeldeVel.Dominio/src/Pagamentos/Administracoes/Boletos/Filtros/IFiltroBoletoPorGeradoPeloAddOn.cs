
/*
 * Boleto filter with no parameters; its predicate alone defines the match.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorGeradoPeloAddOn : IFiltroBoleto
    {
    }
}
