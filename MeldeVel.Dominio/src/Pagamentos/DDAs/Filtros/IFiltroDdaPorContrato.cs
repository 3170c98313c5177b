/*
 * DDA filter variant carrying one contract code for its predicate.
 */
namespace MeldeVel.Dominio.Pagamentos.DDAs.Filtros
{
    public interface IFiltroDdaPorContrato : IFiltroDda
    {
        int CodigoDoContrato { get; set; }
    }
}
