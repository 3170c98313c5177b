/*
 * Boleto filter parameterized by a single slip number.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorNumero : IFiltroBoleto
    {
        int NumeroBoleto { get; set; }
    }
}
