
/*
 * A payment filter whose criterion is a single int payment type code.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorTipoPagamento : IFiltroPagamento
    {
        int TipoDePagamento { get; set; }
    }
}
