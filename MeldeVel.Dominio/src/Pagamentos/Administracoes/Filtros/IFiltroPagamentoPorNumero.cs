/*
 * A payment filter whose criterion is a single int slip number.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorNumero : IFiltroPagamento
    {
        int NumeroBoleto { get; set; }
    }
}
