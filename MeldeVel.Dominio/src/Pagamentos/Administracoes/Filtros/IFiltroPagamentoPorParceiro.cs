
/*
 * A payment filter whose criterion is a partner code held as a string.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorParceiro : IFiltroPagamento
    {
        string ParceiroCodigo { get; set; }
    }
}
