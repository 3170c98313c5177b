/*
 * Filter on remittances that narrows the results to one bank contract's id.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros
{
    public interface IFiltraRemessaCobrancaPorContrato : IFiltraRemessaCobranca
    {
        int ContratoId { get; set; }
    }
}
