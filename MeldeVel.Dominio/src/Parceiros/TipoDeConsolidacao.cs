/*
 * Lists consolidation kinds, with Nenhum as the zero value.
 */
namespace MeldeVel.Dominio.Parceiros
{
    public enum TipoDeConsolidacao
    {
        Nenhum = 0,
        DePagamento = 1,
        DeEntrega = 2,
    }
}
