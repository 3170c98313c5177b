/*
 * A cheque-custody filter whose criterion is CodigoParceiro, held as a string.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros
{
    public interface IFiltraCustodiaDeChequePorCodigoParceiro : IFiltraCustodiaDeCheque
    {
        string CodigoParceiro { get; set; }
    }
}
