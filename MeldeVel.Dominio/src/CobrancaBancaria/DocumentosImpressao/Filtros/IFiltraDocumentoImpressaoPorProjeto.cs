/*
 * Declares a document-print filter that carries one project identifier as a string.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorProjeto : IFiltraDocumentoImpressao
    {
        string Projeto { get; set; }
    }
}
