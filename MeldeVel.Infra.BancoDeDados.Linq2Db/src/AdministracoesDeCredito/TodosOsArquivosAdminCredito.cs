/*
 * Queries, inserts, updates and removes the boleto rows sent to credit bureaus on the add-on
 * database. Lookups match a list of serials, nosso números, document ids or boleto ids through
 * Contains, or match one remittance id. A dynamic lookup joins the expressions of several filter
 * objects with AND. Every call is delegated to an inherited Repositorio helper with the add-on
 * connection.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito;

/// <summary>
/// The boletos sent to the credit bureaus and their state there (IV_IB_ArquivosAdministracaoDeCredito), in the add-on database.
/// </summary>
public class TodosOsArquivosAdminCredito : Repositorio<ArquivosAdministracaoDeCredito>, ITodosOsArquivosAdminCredito
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsArquivosAdminCredito(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Inserts go through IncluirBook, not the Incluir that the score repositories use.
    /// </summary>
    public void Incluir(List<ArquivosAdministracaoDeCredito> arquivosAdminCreditos) =>
        IncluirBook(_bancoDeDadosAddon.BancoDeDados, arquivosAdminCreditos.ToArray());

    /// <summary>
    /// Update and removal take the list as an array, so a null list throws on ToArray.
    /// </summary>
    public void Atualizar(List<ArquivosAdministracaoDeCredito> arquivosAdminCreditos) =>
        Atualizar(_bancoDeDadosAddon.BancoDeDados, arquivosAdminCreditos.ToArray());

    public void Remover(List<ArquivosAdministracaoDeCredito> arquivosAdminCreditos) =>
        Remover(_bancoDeDadosAddon.BancoDeDados, arquivosAdminCreditos.ToArray());

    /// <summary>
    /// The list's Contains in the predicate matches any row whose SerialDaNf is present in
    /// seriaisNf.
    /// </summary>
    public List<ArquivosAdministracaoDeCredito> ObterPor(List<string> seriaisNf) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, a => seriaisNf.Contains(a.SerialDaNf));

    public List<ArquivosAdministracaoDeCredito> ObterPorNossoNumero(List<string> nossoNumeros) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, a => nossoNumeros.Contains(a.NossoNumero));

    public List<ArquivosAdministracaoDeCredito> ObterTodosPor(int remessaId) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, a => a.RemessaId == remessaId);

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every row.
    /// </summary>
    public List<ArquivosAdministracaoDeCredito> ObterPor(IFiltraAdministracaoDeCredito[] filtros)
    {
        // Starts null so the first usable filter becomes the expression as is.
        Expression<Func<ArquivosAdministracaoDeCredito, bool>> expressao = null;

        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            // Filters whose expression is null are skipped. Example: filters A, B and C, where B
            // yields null, give A AND C; an empty array leaves the expression null. A null entry
            // in the array throws when its method is called.
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_bancoDeDadosAddon.BancoDeDados, expressao);
    }

    /// <summary>
    /// Both conditions apply: a row must have a BoletoId in the list and a TipoMovimentoId equal to
    /// movimentoId.
    /// </summary>
    public List<ArquivosAdministracaoDeCredito> ObterPor(List<int> boletoIds, int movimentoId) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, a => boletoIds.Contains(a.BoletoId) && a.TipoMovimentoId == movimentoId);

    public List<ArquivosAdministracaoDeCredito> ObterPorNumeroDoDocumento(List<string> documentoId) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, a => documentoId.Contains(a.DocumentoId));
}
