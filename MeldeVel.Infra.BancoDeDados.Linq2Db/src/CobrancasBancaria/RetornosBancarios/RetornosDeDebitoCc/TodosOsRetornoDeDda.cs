/*
 * Reads and writes account-debit return records in the add-on database. The database name comes
 * from IBancoDeDadosAddon on each call through Banco. Lookups, inserts, updates and deletes go to
 * the Repositorio base, and the list read merges the expressions of any number of filter objects
 * into one predicate.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc;

/// <summary>
/// The account-debit return files read for each contract (IV_IB_RetornoDeDebitoCc), in the add-on database.
/// </summary>
public class TodosOsRetornoDeDda : Repositorio<RetornoDeDebitoCc>, ITodosOsRetornoDeDebitoCc
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsRetornoDeDda(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public RetornoDeDebitoCc ObterPor(int id) => ObterSimplesPor(Banco, r => r.Id == id);

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every return.
    /// </summary>
    public List<RetornoDeDebitoCc> ObterPor(params IFiltroRetornoDebitoCc[] filtros)
    {
        Expression<Func<RetornoDeDebitoCc, bool>> expressao = null;
        // Filters are nested in the order given, and no element of filtros may be null, since its
        // method is called directly. For example, a contract filter with ids 3 and 5, an empty
        // status filter and a date filter with only a start give contract AND date; the status
        // filter adds nothing.
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoLambdaParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(Banco, expressao);
    }

    public int Incluir(RetornoDeDebitoCc retornoDeDebitoCc)
    {
        // Convert.ToInt32 turns the identity returned by the insert into the entity's Id, and a
        // value beyond the int range throws OverflowException.
        retornoDeDebitoCc.Id = Convert.ToInt32(IncluirComIdentity(Banco, retornoDeDebitoCc));
        return retornoDeDebitoCc.Id;
    }

    public void Atualizar(RetornoDeDebitoCc retornoDeDebitoCc) => Atualizar(Banco, retornoDeDebitoCc);

    /// <summary>
    /// Only the Id is used to pick the row to delete, and the entity's other fields are ignored.
    /// </summary>
    public void Remover(RetornoDeDebitoCc retornoDeDebitoCc) => Remover(Banco, r => r.Id == retornoDeDebitoCc.Id);

    /// <summary>
    /// Whether the contract already has a return read from a file of this name.
    /// </summary>
    public bool ExisteRetornoDeDebitoCcParaOArquivoEBanco(int contratoId, string nomeDoArquivo) =>
        ExecutarComTabela(Banco, tabela => tabela.Any(r => r.ContratoId == contratoId && r.Descricao == nomeDoArquivo));
}
