/*
 * Stores the approval signatures of documents in the logged company's database, read by document
 * code, by user name or by both, and removed by document codes, row, key or user. ObterPor(string)
 * compares the one value with both CodigoDocumento and NomeUsuario, so a user named like a
 * document code, say "D1", gets the rows of document D1 and the rows signed by user D1 together.
 * Each method passes _empresaLogada.CompanyDb and a predicate or entity to the base repository.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.AprovacoesPagamento;

/// <summary>
/// The signatures given to the documents awaiting approval (IV_IB_AssinaturasAprovacao).
/// </summary>
public class TodasAsAssinaturasAprovacao : Repositorio<AssinaturasAprovacao>, ITodasAsAssinaturasAprovacao
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsAssinaturasAprovacao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Codigo is the key and is generated by the database on insert.
        fluentMappingBuilder.Entity<AssinaturasAprovacao>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AssinaturasAprovacao"))
            .Property(a => a.Codigo).IsPrimaryKey().IsIdentity();
    }

    public List<AssinaturasAprovacao> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// The signatures on the document, or of the user, of that code or name.
    /// </summary>
    public List<AssinaturasAprovacao> ObterPor(string codigoDaOrdemDePagamento) =>
        ObterPor(_empresaLogada.CompanyDb, a => a.CodigoDocumento == codigoDaOrdemDePagamento || a.NomeUsuario == codigoDaOrdemDePagamento);

    /// <summary>
    /// An empty document list filters by the user alone.
    /// </summary>
    public List<AssinaturasAprovacao> ObterPor(List<string> codigosDosDocumentos, string usuario)
    {
        // Null or no document codes turn the flag on, so the first half of the condition holds and
        // only the user test remains: (["D1", "D2"], "u1") gives u1's signatures on D1 and D2, and
        // (null, "u1") gives all of u1's.
        var todosOsDocumentos = codigosDosDocumentos == null || codigosDosDocumentos.Count == 0;
        return ObterPor(_empresaLogada.CompanyDb, a => (todosOsDocumentos || codigosDosDocumentos.Contains(a.CodigoDocumento)) && a.NomeUsuario == usuario);
    }

    public void Incluir(AssinaturasAprovacao assinatura) => Incluir(_empresaLogada.CompanyDb, assinatura);

    public void Incluir(List<AssinaturasAprovacao> assinaturas) => Incluir(_empresaLogada.CompanyDb, assinaturas.ToArray());

    public void Atualizar(AssinaturasAprovacao assinatura) => Atualizar(_empresaLogada.CompanyDb, assinatura);

    public void RemoverPor(List<string> codigosDasOrdensDePagamento) =>
        Remover(_empresaLogada.CompanyDb, a => codigosDasOrdensDePagamento.Contains(a.CodigoDocumento));

    public void RemoverPor(AssinaturasAprovacao assinatura) => Remover(_empresaLogada.CompanyDb, assinatura);

    public void RemoverPor(int codigo) => Remover(_empresaLogada.CompanyDb, a => a.Codigo == codigo);

    /// <summary>
    /// A single string selects this overload and deletes by user name; to delete by one document
    /// code, pass it inside a list.
    /// </summary>
    public void RemoverPor(string nomeUsuario) => Remover(_empresaLogada.CompanyDb, a => a.NomeUsuario == nomeUsuario);
}
