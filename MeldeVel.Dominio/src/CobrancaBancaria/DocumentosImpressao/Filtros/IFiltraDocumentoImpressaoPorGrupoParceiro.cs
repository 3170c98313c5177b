/*
 * A print-document filter on GrupoDoParceiro, held as a single string.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorGrupoParceiro : IFiltraDocumentoImpressao
    {
        string GrupoDoParceiro { get; set; }
    }
}
