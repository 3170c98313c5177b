/*
 * Contract for a test helper that works on the database directly: creating or recreating it,
 * reading rows into mapped types, inserting, clearing tables and running raw SQL, each optionally
 * against a named database.
 */
using System.Linq.Expressions;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
public interface IBancoDeDadosParaTeste
{
    void CriarBancoSeNaoExistir();
    List<T> ObterTodos<T>(string? bancoDeDados = null) where T : class;
    List<T> ObterTodosDaTabela<T>(string nomeDaTabela, string? bancoDeDados = null) where T : class;
    T ObterPor<T>(Expression<Func<T, bool>> predicate, string? bancoDeDados = null) where T : class;
    void Inserir(string nomeTabela, Dictionary<string, object?> colunas, string? bancoDeDados = null);
    void RecriarBancoDaEmpresa();
    /// <summary>
    /// Batch overload; the tests expect an empty list to do nothing and an oversized batch to
    /// throw.
    /// </summary>
    void Inserir(string nomeTabela, List<Dictionary<string, object?>> listaDeColunas, string? bancoDeDados = null);
    void LimparTabela(string tabela, string? bancoDeDados = null);
    void LimparTabelaComDelete(string tabela, string? bancoDeDados = null);
    void ExecutarComando(string comandoSql, string? bancoDeDados = null);
    T ExecutarEscalar<T>(string comandoSql, string? bancoDeDados = null);
}
