/*
 * Builds paired test data for SAP document lines. Each public ObterColunas method returns a
 * dictionary keyed by raw column names. Each Esperada method returns a LinhaDocumentoDoSap built
 * from the same constants. Both kinds go through two private helpers with identical argument
 * lists, so a column set and its expected object agree field by field as long as the call sites
 * pass the same constants. Currency is not a parameter: both helpers set it to BRL for every line.
 * The row of the other document has columns but no expected object.
 */
using MeldeVel.Dominio.Sbo.Documentos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

public static class DadosDeLinhaDocumentoDoSapParaTeste
{
    public const int DocumentoIdDaNotaFiscalDeEntrada = 100;
    public const int DocumentoIdDaOutraNotaFiscalDeEntrada = 200;
    public const int DocumentoIdDaNotaDeCreditoDeCompra = 300;
    public const int DocumentoIdInexistente = 999;

    /// <summary>
    /// Line numbers within a document. The other-document row and the credit note row both reuse 0,
    /// so a line number is only unique together with its document id.
    /// </summary>
    private const int LinhaIdDoServico = 0;
    private const int LinhaIdDoMaterial = 1;

    /// <summary>
    /// Codes written to LineStatus on the rows and to Status on the expected objects; only the
    /// other-document row uses the closed code.
    /// </summary>
    private const string StatusAberto = "O";
    private const string StatusFechado = "C";

    private const string MoedaReal = "BRL";

    private const string ItemCodigoDoServico = "SERV-001";
    private const string ItemNomeDoServico = "Servico de frete";
    private const string ItemCodigoDoMaterial = "MAT-001";
    private const string ItemNomeDoMaterial = "Material de consumo";
    private const string ItemCodigoDoMaterialForaDoFiltro = "MAT-002";
    private const string ItemNomeDoMaterialForaDoFiltro = "Material de outro documento";
    private const string ItemCodigoDaDevolucao = "MAT-003";
    private const string ItemNomeDaDevolucao = "Devolucao de material";

    /// <summary>
    /// Each total equals quantity times unit price, although nothing computes it: 1 × 250.50 =
    /// 250.50, 3 × 100.00 = 300.00, 1 × 10.00 = 10.00 and 2 × 50.00 = 100.00. Changing a quantity
    /// or price leaves the total stale unless it is updated by hand.
    /// </summary>
    private static readonly decimal QuantidadeDoServico = 1m;
    private static readonly decimal ValorUnitarioDoServico = 250.50m;
    private static readonly decimal ValorTotalDoServico = 250.50m;

    private static readonly decimal QuantidadeDoMaterial = 3m;
    private static readonly decimal ValorUnitarioDoMaterial = 100.00m;
    private static readonly decimal ValorTotalDoMaterial = 300.00m;

    private static readonly decimal QuantidadeDoMaterialForaDoFiltro = 1m;
    private static readonly decimal ValorUnitarioDoMaterialForaDoFiltro = 10.00m;
    private static readonly decimal ValorTotalDoMaterialForaDoFiltro = 10.00m;

    private static readonly decimal QuantidadeDaDevolucao = 2m;
    private static readonly decimal ValorUnitarioDaDevolucao = 50.00m;
    private static readonly decimal ValorTotalDaDevolucao = 100.00m;

    public static Dictionary<string, object> ObterColunasDaLinhaDeServico()
    {
        return ObterColunasDaLinha(
            DocumentoIdDaNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            LinhaIdDoServico,
            StatusAberto,
            ItemCodigoDoServico,
            ItemNomeDoServico,
            QuantidadeDoServico,
            ValorUnitarioDoServico,
            ValorTotalDoServico
        );
    }

    public static Dictionary<string, object> ObterColunasDaLinhaDeMaterial()
    {
        return ObterColunasDaLinha(
            DocumentoIdDaNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            LinhaIdDoMaterial,
            StatusAberto,
            ItemCodigoDoMaterial,
            ItemNomeDoMaterial,
            QuantidadeDoMaterial,
            ValorUnitarioDoMaterial,
            ValorTotalDoMaterial
        );
    }

    /// <summary>
    /// Shares the incoming-invoice type and line number 0 with the service line, but differs in
    /// document id (200 instead of 100), in status (closed) and in item. No expected object is
    /// built for this row.
    /// </summary>
    public static Dictionary<string, object> ObterColunasDaLinhaDeOutroDocumento()
    {
        return ObterColunasDaLinha(
            DocumentoIdDaOutraNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            LinhaIdDoServico,
            StatusFechado,
            ItemCodigoDoMaterialForaDoFiltro,
            ItemNomeDoMaterialForaDoFiltro,
            QuantidadeDoMaterialForaDoFiltro,
            ValorUnitarioDoMaterialForaDoFiltro,
            ValorTotalDoMaterialForaDoFiltro
        );
    }

    /// <summary>
    /// The only row typed as a purchase credit note rather than an incoming invoice, so its ObjType
    /// differs from the other three rows even though its line number is also 0.
    /// </summary>
    public static Dictionary<string, object> ObterColunasDaLinhaDaNotaDeCreditoDeCompra()
    {
        return ObterColunasDaLinha(
            DocumentoIdDaNotaDeCreditoDeCompra,
            (int)ObjetoDeDocumentoEnum.NotaDeCreditoDeCompra,
            LinhaIdDoServico,
            StatusAberto,
            ItemCodigoDaDevolucao,
            ItemNomeDaDevolucao,
            QuantidadeDaDevolucao,
            ValorUnitarioDaDevolucao,
            ValorTotalDaDevolucao
        );
    }

    /// <summary>
    /// Mirrors ObterColunasDaLinhaDeServico argument for argument. A change to one must be repeated
    /// in the other, or the row and this object will no longer match.
    /// </summary>
    public static LinhaDocumentoDoSap ObterLinhaDeServicoEsperada()
    {
        return ObterLinha(
            DocumentoIdDaNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            LinhaIdDoServico,
            StatusAberto,
            ItemCodigoDoServico,
            ItemNomeDoServico,
            QuantidadeDoServico,
            ValorUnitarioDoServico,
            ValorTotalDoServico
        );
    }

    public static LinhaDocumentoDoSap ObterLinhaDeMaterialEsperada()
    {
        return ObterLinha(
            DocumentoIdDaNotaFiscalDeEntrada,
            (int)ObjetoDeDocumentoEnum.NotaFiscalDeEntrada,
            LinhaIdDoMaterial,
            StatusAberto,
            ItemCodigoDoMaterial,
            ItemNomeDoMaterial,
            QuantidadeDoMaterial,
            ValorUnitarioDoMaterial,
            ValorTotalDoMaterial
        );
    }

    public static LinhaDocumentoDoSap ObterLinhaDaNotaDeCreditoDeCompraEsperada()
    {
        return ObterLinha(
            DocumentoIdDaNotaDeCreditoDeCompra,
            (int)ObjetoDeDocumentoEnum.NotaDeCreditoDeCompra,
            LinhaIdDoServico,
            StatusAberto,
            ItemCodigoDaDevolucao,
            ItemNomeDaDevolucao,
            QuantidadeDaDevolucao,
            ValorUnitarioDaDevolucao,
            ValorTotalDaDevolucao
        );
    }

    /// <summary>
    /// Builds one row keyed by column name, with the arguments boxed as object. Currency is the
    /// only value not taken from an argument.
    /// </summary>
    private static Dictionary<string, object> ObterColunasDaLinha(
        int documentoId,
        int tipoDocumento,
        int linhaId,
        string status,
        string itemCodigo,
        string itemNome,
        decimal quantidade,
        decimal valorUnitario,
        decimal valorTotal
    )
    {
        return new Dictionary<string, object>
        {
            ["DocEntry"] = documentoId,
            ["ObjType"] = tipoDocumento,
            ["LineNum"] = linhaId,
            ["LineStatus"] = status,
            ["ItemCode"] = itemCodigo,
            ["Dscription"] = itemNome,
            ["Currency"] = MoedaReal,
            ["Quantity"] = quantidade,
            ["Price"] = valorUnitario,
            ["LineTotal"] = valorTotal,
        };
    }

    /// <summary>
    /// Sets the domain properties from the same nine arguments as ObterColunasDaLinha, pairing for
    /// example DocEntry with DocumentoId, Dscription with ItemNome and Currency with SiglaMoeda.
    /// </summary>
    private static LinhaDocumentoDoSap ObterLinha(
        int documentoId,
        int tipoDocumento,
        int linhaId,
        string status,
        string itemCodigo,
        string itemNome,
        decimal quantidade,
        decimal valorUnitario,
        decimal valorTotal
    )
    {
        return new LinhaDocumentoDoSap
        {
            DocumentoId = documentoId,
            TipoDocumento = tipoDocumento,
            LinhaId = linhaId,
            Status = status,
            ItemCodigo = itemCodigo,
            ItemNome = itemNome,
            SiglaMoeda = MoedaReal,
            Quantidade = quantidade,
            ValorUnitario = valorUnitario,
            ValorTotal = valorTotal,
        };
    }
}
