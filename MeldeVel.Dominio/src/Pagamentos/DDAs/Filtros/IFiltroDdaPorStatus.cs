/*
 * DDA filter variant carrying a status id as an int.
 */
namespace MeldeVel.Dominio.Pagamentos.DDAs.Filtros
{
    public interface IFiltroDdaPorStatus : IFiltroDda
    {
        int StatusDda { get; set; }
    }
}
