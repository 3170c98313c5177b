/*
 * A remittance filter keyed on a single ContratoId integer.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros
{
    public interface IFiltraCustodiaDeChequeRemessaPorContrato : IFiltraCustodiaDeChequeRemessa
    {
        int ContratoId { get; set; }
    }
}
