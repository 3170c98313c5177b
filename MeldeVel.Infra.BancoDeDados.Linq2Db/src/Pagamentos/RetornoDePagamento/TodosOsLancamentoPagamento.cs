/*
 * Reads and writes payment journal entries through the base Repositorio, always in the logged-in
 * company's database. The mapping sets a prefixed table named after LancamentoPagamento with an
 * identity key, and leaves FilialDescricao and Status unstored. Entries are found by instalment,
 * or by payment number together with return. Removal works by entry code or by return.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento;

/// <summary>
/// The journal entries posted for the installments paid by a payment return
/// (IV_IB_LancamentoPagamento).
/// </summary>
public class TodosOsLancamentoPagamento : Repositorio<LancamentoPagamento>, ITodosOsLancamentoPagamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsLancamentoPagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // nameof yields the class name, so renaming the class changes the table name passed to
        // PrefixoDeTabela.
        fluentMappingBuilder.Entity<LancamentoPagamento>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(nameof(LancamentoPagamento)))
            .Property(l => l.Codigo).IsPrimaryKey().IsIdentity()
            .Property(l => l.FilialDescricao).IsNotColumn()
            .Property(l => l.Status).IsNotColumn();
    }

    public List<LancamentoPagamento> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public List<LancamentoPagamento> ObterTodosPorCodigoParcela(int codigoParcela) =>
        ObterPor(_empresaLogada.CompanyDb, l => l.CodigoParcela == codigoParcela);

    public LancamentoPagamento ObterPeloCodigo(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, l => l.Codigo == codigo);

    /// <summary>
    /// Inserts a single entry, then converts the identity value returned by IncluirComIdentity to
    /// int and writes it into Codigo.
    /// </summary>
    public void IncluirListaDeLancamento(LancamentoPagamento lancamentoPagamento) =>
        lancamentoPagamento.Codigo = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, lancamentoPagamento));

    /// <summary>
    /// Deletes one entry by its own code. RemoverTodos below deletes every entry of the given
    /// returns.
    /// </summary>
    public void Remover(int codigo) => Remover(_empresaLogada.CompanyDb, l => l.Codigo == codigo);

    /// <summary>
    /// Removes every entry of the returns given.
    /// </summary>
    public void RemoverTodos(int[] codigoRetornoDePagamento) =>
        Remover(_empresaLogada.CompanyDb, l => codigoRetornoDePagamento.Contains(l.CodigoRetorno));

    public void Atualizar(LancamentoPagamento lancamentoPagamento) => Atualizar(_empresaLogada.CompanyDb, lancamentoPagamento);

    public void AtualizarLista(List<LancamentoPagamento> listaDeLancamentoPagamento) =>
        Atualizar(_empresaLogada.CompanyDb, listaDeLancamentoPagamento.ToArray());

    /// <summary>
    /// The payment number and the return code must both match.
    /// </summary>
    public List<LancamentoPagamento> ObterTodosNumeroPagamentoECodigoRetorno(int numeroPagamento, int codigoDoRetorno) =>
        ObterPor(_empresaLogada.CompanyDb, l => l.NumeroPagamento == numeroPagamento && l.CodigoRetorno == codigoDoRetorno);
}
