
/*
 * Boleto filter parameterized by a single contract code.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorContrato : IFiltroBoleto
    {
        int CodigoDoContrato { get; set; }
    }
}
