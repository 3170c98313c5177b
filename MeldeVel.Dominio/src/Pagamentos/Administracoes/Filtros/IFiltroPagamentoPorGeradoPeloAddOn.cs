
/*
 * A marker payment filter with no parameters, only the inherited expression method.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorGeradoPeloAddOn : IFiltroPagamento
    {
    }
}
