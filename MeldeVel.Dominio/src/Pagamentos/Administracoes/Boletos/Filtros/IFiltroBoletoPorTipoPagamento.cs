
/*
 * Boleto filter parameterized by a single payment type code.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorTipoPagamento : IFiltroBoleto
    {
        int TipoDePagamento { get; set; }
    }
}
