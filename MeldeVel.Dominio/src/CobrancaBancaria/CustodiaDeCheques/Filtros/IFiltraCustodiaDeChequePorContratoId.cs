/*
 * A cheque-custody filter keyed on a single ContratoId integer.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros
{
    public interface IFiltraCustodiaDeChequePorContratoId : IFiltraCustodiaDeCheque
    {
        int ContratoId { get; set; }
    }
}
