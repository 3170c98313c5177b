/*
 * Reads and writes bank return records in the add-on database through the Repositorio base, with
 * no extra mapping. Lookups go by code, by file name and year, by contract and status, or by any
 * set of filters joined with AND. Writes cover a full update, a narrow update of status and
 * processing date, insert and removal.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca;

/// <summary>
/// Bank returns of the billing (IV_IB_ReturnOfBank), in the add-on database.
/// </summary>
public class TodosOsRetornoCobranca : Repositorio<RetornoCobranca>, ITodosOsRetornoCobranca
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsRetornoCobranca(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public RetornoCobranca ObterPor(int codigo) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.Codigo == codigo);

    /// <summary>
    /// The returns of the file name in any case, read in the year of the date.
    /// </summary>
    public List<RetornoCobranca> ObterPor(string descricao, DateTime dataDoArquivo)
    {
        // Both sides are upper-cased, so a name stored as RET001.TXT matches ret001.txt; only the
        // year of the date counts, not its day or month.
        var nome = descricao.ToUpper();
        return ObterPor(_bancoDeDadosAddon.BancoDeDados, r => r.Descricao.ToUpper() == nome && r.DataArquivo.Year == dataDoArquivo.Year);
    }

    /// <summary>
    /// NaoVerificado (Todos) gives every status of the contract.
    /// </summary>
    public List<RetornoCobranca> ObterPor(int contratoId, RetornoCobrancaStatusEnum status) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, r => r.ContratoId == contratoId && (status == RetornoCobrancaStatusEnum.Todos || r.Status == (int)status));

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every row.
    /// </summary>
    public List<RetornoCobranca> ObterPor(params IFiltraRetornoCobranca[] filtros)
    {
        Expression<Func<RetornoCobranca, bool>> expressao = null;

        // For filters A, B and C where B gives null, the query uses A AND C.
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_bancoDeDadosAddon.BancoDeDados, expressao);
    }

    /// <summary>
    /// The check fetches a single row of the contract through ObterSimplesPor and tests it for
    /// null.
    /// </summary>
    public bool ExisteRetornoComContrato(int contratoId) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.ContratoId == contratoId) != null;

    /// <summary>
    /// The new identity is returned as an int but is not written onto the entity passed in.
    /// </summary>
    public int Incluir(RetornoCobranca retornoCobranca) => Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, retornoCobranca));

    public void Atualizar(RetornoCobranca retornoCobranca) => Atualizar(_bancoDeDadosAddon.BancoDeDados, retornoCobranca);

    /// <summary>
    /// Writes only the status and the processing date.
    /// </summary>
    public void AtualizarDados(RetornoCobranca retornoCobranca)
    {
        // Rows are matched by Codigo only, so the other stored columns keep their values and an
        // unknown code updates nothing.
        ExecutarComTabela(_bancoDeDadosAddon.BancoDeDados, tabela => tabela
            .Where(r => r.Codigo == retornoCobranca.Codigo)
            .Set(r => r.Status, retornoCobranca.Status)
            .Set(r => r.DataProcesso, retornoCobranca.DataProcesso)
            .Update());
    }

    public void Remover(RetornoCobranca retornoCobranca) => Remover(_bancoDeDadosAddon.BancoDeDados, retornoCobranca);
}
