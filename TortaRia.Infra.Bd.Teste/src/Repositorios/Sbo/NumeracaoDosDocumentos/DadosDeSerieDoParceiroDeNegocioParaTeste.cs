/*
 * Builds in-memory numbering-series rows for repository tests and maps any such row to the
 * SerieDoParceiroDeNegocio the repository is expected to return. Each row is a dictionary keyed by
 * the column names Series, ObjectCode, DocSubType and SeriesName. All three list builders go
 * through ObterSerie, so the keys are set in one place, and ObterSerieEsperada reads them back by
 * the same keys. The series come in client-type and supplier-type pairs under two object codes, so
 * a test can tell filtering by type from filtering by object code.
 */
using MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.NumeracaoDosDocumentos;

public static class DadosDeSerieDoParceiroDeNegocioParaTeste
{
    /// <summary>
    /// Default object code for ObterSerie, so any series built without an explicit code gets this
    /// value.
    /// </summary>
    public const string CodigoDoObjetoParceiroDeNegocio = "2";
    public const string CodigoDoObjetoNotaFiscalDeSaida = "13";
    public const string TipoCliente = "C";
    public const string TipoFornecedor = "S";
    public const int SerieClientePrincipal = 1;
    public const int SerieClienteSecundaria = 2;
    public const int SerieFornecedorPrincipal = 3;
    public const int SerieFornecedorSecundaria = 4;
    /// <summary>
    /// Series 5 and 6 repeat the client and supplier types under the other object code, giving rows
    /// that match on type but differ in object code.
    /// </summary>
    public const int SerieDeOutroObjetoTipoCliente = 5;
    public const int SerieDeOutroObjetoTipoFornecedor = 6;
    public const string DescricaoClientePrincipal = "CliPrin";
    public const string DescricaoClienteSecundaria = "CliSec";
    public const string DescricaoFornecedorPrincipal = "ForPrin";
    public const string DescricaoFornecedorSecundaria = "ForSec";
    public const string DescricaoDeOutroObjetoTipoCliente = "NfsCli";
    public const string DescricaoDeOutroObjetoTipoFornecedor = "NfsFor";

    public static List<Dictionary<string, object>> ObterSeriesDeClientesParaTeste()
    {
        return
        [
            ObterSerie(SerieClientePrincipal, DescricaoClientePrincipal, TipoCliente),
            ObterSerie(SerieClienteSecundaria, DescricaoClienteSecundaria, TipoCliente)
        ];
    }

    public static List<Dictionary<string, object>> ObterSeriesDeFornecedoresParaTeste()
    {
        return
        [
            ObterSerie(SerieFornecedorPrincipal, DescricaoFornecedorPrincipal, TipoFornecedor),
            ObterSerie(SerieFornecedorSecundaria, DescricaoFornecedorSecundaria, TipoFornecedor)
        ];
    }

    /// <summary>
    /// Unlike the other two builders, both rows here override the default object code with
    /// CodigoDoObjetoNotaFiscalDeSaida.
    /// </summary>
    public static List<Dictionary<string, object>> ObterSeriesDeOutroObjetoParaTeste()
    {
        return
        [
            ObterSerie(SerieDeOutroObjetoTipoCliente, DescricaoDeOutroObjetoTipoCliente, TipoCliente,
                CodigoDoObjetoNotaFiscalDeSaida),
            ObterSerie(SerieDeOutroObjetoTipoFornecedor, DescricaoDeOutroObjetoTipoFornecedor, TipoFornecedor,
                CodigoDoObjetoNotaFiscalDeSaida)
        ];
    }

    /// <summary>
    /// For example, ObterSerie(1, "CliPrin", "C") yields Series=1, ObjectCode="2", DocSubType="C"
    /// and SeriesName="CliPrin". Renaming a key here also breaks ObterSerieEsperada, which looks
    /// the keys up by the same literals.
    /// </summary>
    public static Dictionary<string, object> ObterSerie(int serie, string descricao, string tipo, 
        string codigoDoObjeto = CodigoDoObjetoParceiroDeNegocio)
    {
        var serieParaTeste = new Dictionary<string, object>
        {
            { "Series", serie },
            { "ObjectCode", codigoDoObjeto },
            { "DocSubType", tipo },
            { "SeriesName", descricao }
        };

        return serieParaTeste;
    }

    /// <summary>
    /// A missing key throws KeyNotFoundException. The (int) unboxing cast requires Series to hold a
    /// boxed int, as ObterSerie stores it, so a row carrying a long there would throw
    /// InvalidCastException.
    /// </summary>
    public static SerieDoParceiroDeNegocio ObterSerieEsperada(Dictionary<string, object> serieParaTeste)
    {
        var serieEsperada = new SerieDoParceiroDeNegocio
        {
            Serie = (int)serieParaTeste["Series"],
            CodigoDoObjeto = serieParaTeste["ObjectCode"].ToString(),
            Tipo = serieParaTeste["DocSubType"].ToString(),
            Descricao = serieParaTeste["SeriesName"].ToString()
        };

        return serieEsperada;
    }
}
