/*
 * A return filter keyed on a single ContratoId integer.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros
{
    public interface IFiltraCustodiaDeChequeRetornoPorContrato : IFiltraCustodiaDeChequeRetorno
    {
        int ContratoId { get; set; }
    }
}
