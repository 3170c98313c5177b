/*
 * Returns a string for a zip of the given attachments and document. pathToDanfe is optional and
 * defaults to null.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using System.Collections.Generic;
using System.IO.Compression;

namespace MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls
{
    public interface ITodosOsArquivosZip
    {
        string ObterArquivosZip(List<string> anexos, DocumentoOuParcela documento, string pathToDanfe = null);
    }
}
