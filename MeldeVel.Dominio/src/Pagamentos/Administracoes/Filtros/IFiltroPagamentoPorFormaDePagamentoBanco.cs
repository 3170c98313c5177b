
/*
 * A payment filter whose criterion is a single int bank payment form.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorFormaDePagamentoBanco : IFiltroPagamento
    {
        int FormaDePagamentoBanco { get; set; }
    }
}
