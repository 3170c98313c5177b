/*
 * Renders boletos into one MemoryStream per document from a named format, with an optional
 * preloaded layout stream. A layout can also be fetched, or edited for one document, and the carnê
 * variant adds a parcel count that defaults to 3.
 */
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public interface IImpressaoBoleto
    {
        Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentos, string formatoBoleto, MemoryStream formato = null);
        MemoryStream ObterLayoutDeBoleto(string nomeDoFormato);
        MemoryStream EditarLayoutDoBoleto(DocumentoCobranca documento, MemoryStream formato, string nomeDoFormato);
        Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoCarneParaImpressao(List<DocumentoCobranca> documentos, string formatoBoleto, MemoryStream formato = null, int nrParcela = 3);
    }
}
