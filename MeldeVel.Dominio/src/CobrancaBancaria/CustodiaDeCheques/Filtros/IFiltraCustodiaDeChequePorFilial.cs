/*
 * A cheque-custody filter keyed on a single FilialId integer.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros
{
    public interface IFiltraCustodiaDeChequePorFilial : IFiltraCustodiaDeCheque
    {
        int FilialId { get; set; }
    }
}
