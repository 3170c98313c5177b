
/*
 * Boleto filter parameterized by a CardCode string.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorFornecedor : IFiltroBoleto
    {
        string CardCode { get; set; }
    }
}
