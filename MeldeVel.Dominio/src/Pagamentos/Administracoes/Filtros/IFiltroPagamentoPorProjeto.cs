
/*
 * A payment filter whose criterion is a project id held as a string.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorProjeto : IFiltroPagamento
    {
        string ProjetoId { get; set; }
    }
}
