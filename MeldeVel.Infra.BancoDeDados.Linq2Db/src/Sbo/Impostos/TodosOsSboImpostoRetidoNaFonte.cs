/*
 * Returns a document's withholding taxes, one entry per tax code. The document type picks the
 * withholding-line table, and that table is joined to the tax codes and their types. Rows are
 * summed per code in memory. Only the payment category is supported; anything else returns an
 * empty list without touching the database.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Impostos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Impostos;

/// <summary>
/// The withholding taxes of a SAP document: the withholding lines of its type (PCH5 for a purchase
/// invoice, INV5 for a sales invoice, ...) joined to the tax code (OWHT) and its withholding type
/// (OWTT), in the database of the local company when it has one.
/// </summary>
public class TodosOsSboImpostoRetidoNaFonte : Repositorio<SboImpostoRetidoNaFonte>, ITodosOsSboImpostoRetidoNaFonte
{
    /// <summary>
    /// Only these four document types map to a table; any other type yields an empty list.
    /// </summary>
    private static readonly Dictionary<ObjetoDeDocumentoEnum, string> TabelaDoDocumento = new()
    {
        [ObjetoDeDocumentoEnum.NotaFiscalDeSaida] = "INV5",
        [ObjetoDeDocumentoEnum.NotaDeCreditoDaSaida] = "RIN5",
        [ObjetoDeDocumentoEnum.NotaFiscalDeEntrada] = "PCH5",
        [ObjetoDeDocumentoEnum.NotaFiscalDeDevolcaoEntrada] = "RPC5",
    };

    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboImpostoRetidoNaFonte(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<SboImpostoRetidoNaFonte> ObterPor(IEmpresaLocal empresaLocal, IdDoDocumento idDoDocumento,
        CategoriaDocumentoEnum categoria = CategoriaDocumentoEnum.Pagamento)
    {
        // The numeric document type is cast to the enum; an unlisted value simply fails the
        // lookup.
        if (categoria != CategoriaDocumentoEnum.Pagamento
            || !TabelaDoDocumento.TryGetValue((ObjetoDeDocumentoEnum)idDoDocumento.TipoDoDocumento, out var tabela))
            return new List<SboImpostoRetidoNaFonte>();

        // The local company's database is used only when it is non-empty; a null company or name
        // falls back to the logged company.
        var bancoDeDados = string.IsNullOrEmpty(empresaLocal?.BancoDeDados) ? _empresaLogada.CompanyDb : empresaLocal.BancoDeDados;
        return Executar(bancoDeDados, db =>
        {
            // TableName points the mapped class at the document's own table. The joins add each
            // line's tax code and the minimum of its withholding type.
            var linhas = from imposto in ObterTabela<SboImpostoRetidoNaFonte>(db).TableName(tabela)
                         join codigo in ObterTabela<SboImpostoRetidoNaFonteLinha>(db) on imposto.CodigoImposto equals codigo.CodigoIrf
                         join tipo in ObterTabela<SboImpostoRetidoNaFonteLinhaTipo>(db) on codigo.TipoCodigo equals tipo.TipoCodigo
                         where imposto.DocumentoId == idDoDocumento.DocumentoId && imposto.Categoria == CategoriaDeDocumento.Pagamento
                         select new { imposto, tipo.ValorMinimo };

            // Grouping runs in memory after ToList. The withheld total is kept only when it
            // reaches the type's minimum: lines of 30 and 40 with a minimum of 100 sum to 70 and
            // give 0, and a null minimum counts as 0.
            return linhas.ToList()
                .GroupBy(l => l.imposto.CodigoImposto)
                .Select(g =>
                {
                    var valorRetido = g.Sum(l => l.imposto.ValorIrf);
                    var valorMinimo = g.First().ValorMinimo ?? 0m;
                    return new SboImpostoRetidoNaFonte
                    {
                        DocumentoId = idDoDocumento.DocumentoId,
                        CodigoImposto = g.Key,
                        Aliquota = g.First().imposto.Aliquota,
                        Categoria = CategoriaDeDocumento.Pagamento,
                        ValorSujeitoImposto = g.Sum(l => l.imposto.ValorSujeitoImposto),
                        ValorIrf = valorRetido >= valorMinimo ? valorRetido : 0m,
                        LinhaId = g.First().imposto.LinhaId,
                        DocumentoLinha = g.First().imposto.DocumentoLinha
                    };
                })
                .ToList();
        });
    }
}
