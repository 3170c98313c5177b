
/*
 * Boleto filter parameterized by a project id string.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorProjeto : IFiltroBoleto
    {
        string ProjetoId { get; set; }
    }
}
