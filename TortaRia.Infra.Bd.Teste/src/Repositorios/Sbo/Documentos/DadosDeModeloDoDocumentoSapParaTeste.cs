/*
 * Supplies test rows for SAP document models as dictionaries keyed by AbsEntry, NfmCode, NfmName
 * and NfmDescrip. It also builds ModeloDoDocumentoSap objects from the same constants, through two
 * helpers with matching parameters. Three models have column rows, but only the electronic invoice
 * and the transport model have expected objects.
 */
using MeldeVel.Dominio.Sbo.Documentos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

public static class DadosDeModeloDoDocumentoSapParaTeste
{
    /// <summary>
    /// Model ids 3 and 5 belong to the models that have expected objects. Id 0 is not positive, and
    /// no row here uses -1.
    /// </summary>
    public const int ModeloIdDaNotaFiscalEletronica = 3;
    public const int ModeloIdDoConhecimentoDeTransporte = 5;
    public const int ModeloIdIgnoradoPeloFiltroDeModeloPositivo = 0;
    public const int ModeloIdInexistente = -1;

    private const string CodigoDaNotaFiscalEletronica = "55";
    private const string NomeDaNotaFiscalEletronica = "NF-e";
    private const string DescricaoDaNotaFiscalEletronica = "Nota Fiscal Eletronica de Saida";

    private const string CodigoDoConhecimentoDeTransporte = "57";
    private const string NomeDoConhecimentoDeTransporte = "CT-e";
    private const string DescricaoDoConhecimentoDeTransporte = "Conhecimento de Transporte Eletronico";

    /// <summary>
    /// The ignored model's row is built exactly like the others; only its id of 0 sets it apart.
    /// </summary>
    private const string CodigoDoModeloIgnorado = "00";
    private const string NomeDoModeloIgnorado = "Sem modelo";
    private const string DescricaoDoModeloIgnorado = "Modelo nao definido";

    public static Dictionary<string, object> ObterColunasDaNotaFiscalEletronica()
    {
        return ObterColunasDoModelo(
            ModeloIdDaNotaFiscalEletronica,
            CodigoDaNotaFiscalEletronica,
            NomeDaNotaFiscalEletronica,
            DescricaoDaNotaFiscalEletronica);
    }

    public static Dictionary<string, object> ObterColunasDoConhecimentoDeTransporte()
    {
        return ObterColunasDoModelo(
            ModeloIdDoConhecimentoDeTransporte,
            CodigoDoConhecimentoDeTransporte,
            NomeDoConhecimentoDeTransporte,
            DescricaoDoConhecimentoDeTransporte);
    }

    /// <summary>
    /// Has no expected counterpart. Its row carries id 0, which falls outside any filter on
    /// positive model ids.
    /// </summary>
    public static Dictionary<string, object> ObterColunasDoModeloIgnoradoPeloFiltro()
    {
        return ObterColunasDoModelo(
            ModeloIdIgnoradoPeloFiltroDeModeloPositivo,
            CodigoDoModeloIgnorado,
            NomeDoModeloIgnorado,
            DescricaoDoModeloIgnorado);
    }

    public static ModeloDoDocumentoSap ObterNotaFiscalEletronicaEsperada()
    {
        return ObterModelo(
            ModeloIdDaNotaFiscalEletronica,
            CodigoDaNotaFiscalEletronica,
            NomeDaNotaFiscalEletronica,
            DescricaoDaNotaFiscalEletronica);
    }

    public static ModeloDoDocumentoSap ObterConhecimentoDeTransporteEsperado()
    {
        return ObterModelo(
            ModeloIdDoConhecimentoDeTransporte,
            CodigoDoConhecimentoDeTransporte,
            NomeDoConhecimentoDeTransporte,
            DescricaoDoConhecimentoDeTransporte);
    }

    private static Dictionary<string, object> ObterColunasDoModelo(
        int modeloId,
        string codigo,
        string nome,
        string descricao)
    {
        return new Dictionary<string, object>
        {
            ["AbsEntry"] = modeloId,
            ["NfmCode"] = codigo,
            ["NfmName"] = nome,
            ["NfmDescrip"] = descricao,
        };
    }

    /// <summary>
    /// Maps each argument to the matching property, so this method and ObterColunasDoModelo must
    /// change together to keep each pair equal.
    /// </summary>
    private static ModeloDoDocumentoSap ObterModelo(
        int modeloId,
        string codigo,
        string nome,
        string descricao)
    {
        return new ModeloDoDocumentoSap
        {
            ModeloId = modeloId,
            Codigo = codigo,
            Nome = nome,
            Descricao = descricao,
        };
    }
}
