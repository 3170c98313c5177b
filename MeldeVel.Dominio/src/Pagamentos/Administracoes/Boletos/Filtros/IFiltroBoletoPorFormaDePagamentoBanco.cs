
/*
 * Boleto filter parameterized by a single bank payment form code.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorFormaDePagamentoBanco : IFiltroBoleto
    {
        int FormaDePagamentoBanco { get; set; }
    }
}
