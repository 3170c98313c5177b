/*
 * DDA filter variant carrying a ProcessoDdaServicoEnum value for its predicate.
 */
namespace MeldeVel.Dominio.Pagamentos.DDAs.Filtros
{
    public interface IFiltroDdaPorServicoVinculoAutomatico : IFiltroDda
    {
        ProcessoDdaServicoEnum ProcessoDdaServicoEnum { get; set; }
    }
}
