/*
 * DDA filter variant carrying a CardCode string for its predicate.
 */
namespace MeldeVel.Dominio.Pagamentos.DDAs.Filtros
{
    public interface IFiltroDdaPorFornecedor : IFiltroDda
    {
        string CardCode { get; set; }
    }
}
