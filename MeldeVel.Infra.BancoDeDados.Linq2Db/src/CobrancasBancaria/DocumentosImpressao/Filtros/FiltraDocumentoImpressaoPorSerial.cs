/*
 * Parses NumeroSerial as an int and matches documents with that serial, so "0042" matches serial
 * 42; text that does not parse, null included, returns null.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorSerial : IFiltraDocumentoImpressaoPorSerial
{
    public string NumeroSerial { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (!int.TryParse(NumeroSerial, out var serial))
            return null;

        return e => e.NumeroSerial == serial;
    }
}
