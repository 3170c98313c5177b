/*
 * Stores and reads cheque custody rows on the add-on database, passing
 * _bancoDeDadosAddon.BancoDeDados as the connection to the base repository on every call. Reads
 * come by filter objects, a code list, a single code, or a shipment and status pair. Writes either
 * replace whole rows or, for a bank return, set only the return columns.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques;

/// <summary>
/// Cheques in custody (IV_IB_CustodiaDeCheque), in the add-on database.
/// </summary>
public class TodosAsCustodiaDeCheque : Repositorio<CustodiaDeCheque>, ITodosAsCustodiaDeCheque
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosAsCustodiaDeCheque(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// A null list throws on ToArray before any database call; Atualizar below behaves the same
    /// way.
    /// </summary>
    public void Incluir(List<CustodiaDeCheque> custodiaDeCheques) => Incluir(_bancoDeDadosAddon.BancoDeDados, custodiaDeCheques.ToArray());

    public void Atualizar(List<CustodiaDeCheque> custodiaDeCheques) => Atualizar(_bancoDeDadosAddon.BancoDeDados, custodiaDeCheques.ToArray());

    /// <summary>
    /// Writes only what the bank return settles: the deposit and the custody, clearing and
    /// reversal journal entries.
    /// </summary>
    public void AtualizarCamposRetornoCustodiaCheque(CustodiaDeCheque custodiaDeCheques)
    {
        // Matches by Codigo only and sets the six listed columns from the given object, leaving
        // every other column as stored; a code with no row updates nothing.
        ExecutarComTabela(_bancoDeDadosAddon.BancoDeDados, tabela => tabela
            .Where(c => c.Codigo == custodiaDeCheques.Codigo)
            .Set(c => c.DepositoId, custodiaDeCheques.DepositoId)
            .Set(c => c.DataDeposito, custodiaDeCheques.DataDeposito)
            .Set(c => c.LancamentoCustodiaId, custodiaDeCheques.LancamentoCustodiaId)
            .Set(c => c.LancamentoCustodiaData, custodiaDeCheques.LancamentoCustodiaData)
            .Set(c => c.LancamentoCompensacaoId, custodiaDeCheques.LancamentoCompensacaoId)
            .Set(c => c.LancamentoEstrono, custodiaDeCheques.LancamentoEstrono)
            .Update());
    }

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every row.
    /// </summary>
    public List<CustodiaDeCheque> ObterPor(params IFiltraCustodiaDeCheque[] filtros)
    {
        // Filters are folded left to right: filters yielding A, null and B give A AND B, and a
        // single usable filter is used as it is.
        Expression<Func<CustodiaDeCheque, bool>> expressao = null;

        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_bancoDeDadosAddon.BancoDeDados, expressao);
    }

    /// <summary>
    /// An empty code list matches no row.
    /// </summary>
    public List<CustodiaDeCheque> ObterPor(List<int> codigos) => ObterPor(_bancoDeDadosAddon.BancoDeDados, c => codigos.Contains(c.Codigo));

    public CustodiaDeCheque ObterPor(int codigo) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, c => c.Codigo == codigo);

    /// <summary>
    /// The status enum is compared as its int value against StatusId, and both conditions must
    /// hold.
    /// </summary>
    public List<CustodiaDeCheque> ObterTodosPor(int remessaId, CustodiaDeChequeStatusEnum statusEnum) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, c => c.RemessaId == remessaId && c.StatusId == (int)statusEnum);
}
