/*
 * Filter contract narrowing bank-return queries to a single contract id.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros
{
    public interface IFiltraRetornoCobrancaPorContrato : IFiltraRetornoCobranca
    {
        int ContratoId { get; set; }
    }
}
