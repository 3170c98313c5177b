/*
 * Keeps the payment methods attached to payment contracts in the logged company's database, read
 * all at once, by key or by contract. The mapping names the table, leaves the screen state out and
 * marks Codigo as a generated key. Each method hands _empresaLogada.CompanyDb to the base
 * repository.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos;

/// <summary>
/// Payment methods of the payment contracts (IV_IB_FormasDePagamentoDoContratoDePagamento), in the company database.
/// </summary>
public class TodasAsFormasDePagamentoDoContratoDePagamento : Repositorio<FormaDePagamentoDoContratoDePagamento>, ITodasAsFormasDePagamentoDoContratoDePagamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsFormasDePagamentoDoContratoDePagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // The state in memory is the screen's and has no column.
        fluentMappingBuilder.Entity<FormaDePagamentoDoContratoDePagamento>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FormasDePagamentoDoContratoDePagamento"))
            .Ignore(f => f.StateRecord)
            .Property(f => f.Codigo).IsPrimaryKey().IsIdentity();
    }

    public IEnumerable<FormaDePagamentoDoContratoDePagamento> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// Looks up by key, so at most one payment method is wanted.
    /// </summary>
    public FormaDePagamentoDoContratoDePagamento ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, f => f.Codigo == codigo);

    /// <summary>
    /// Payment methods of one contract, matched by CodigoDoContrato.
    /// </summary>
    public IEnumerable<FormaDePagamentoDoContratoDePagamento> ObterPorContrato(int codigoDoContrato) =>
        ObterPor(_empresaLogada.CompanyDb, f => f.CodigoDoContrato == codigoDoContrato);

    /// <summary>
    /// Plain Incluir: this method writes no generated Codigo back to the object.
    /// </summary>
    public void Incluir(FormaDePagamentoDoContratoDePagamento formaDePagamento) => Incluir(_empresaLogada.CompanyDb, formaDePagamento);

    public void Atualizar(FormaDePagamentoDoContratoDePagamento formaDePagamento) => Atualizar(_empresaLogada.CompanyDb, formaDePagamento);

    /// <summary>
    /// Deletes by key through a predicate, so no loaded entity is needed.
    /// </summary>
    public void Remover(int codigo) => Remover(_empresaLogada.CompanyDb, f => f.Codigo == codigo);
}
