/*
 * Declares a document-print filter whose single boolean selects by renegotiation origin.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorOrigemRenegociacao : IFiltraDocumentoImpressao
    {
        bool OrigemRenegociacao { get; set; }
    }
}
