/*
 * Reads the payment status lookup table from the logged-in company's database and returns it as
 * code and description pairs sorted by code. The fluent mapping ties the nested Linha class to the
 * table, and the query goes through the Repositorio base with the database that IEmpresaLogada
 * names.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;

/// <summary>
/// The payment statuses, as the migration that creates IV_IB_StatusDoPagamento stores them.
/// </summary>
public class TodosOsStatusDePagamento : Repositorio<TodosOsStatusDePagamento.Linha>, ITodosOsStatusDePagamento
{
    /// <summary>
    /// The codes of the rows the migration stores.
    /// </summary>
    public enum EnumStatusDePagamento
    {
        /// <summary>
        /// Each value equals a row's Codigo, so casting to short gives the key found in ObterTodos'
        /// pairs; for example, (short)Pago gives 4.
        /// </summary>
        NaoAlterar = 0,
        Previsao = 1,
        Gerado = 2,
        Cancelado = 3,
        Pago = 4
    }

    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsStatusDePagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<Linha>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("StatusDoPagamento"))
            .Property(l => l.Codigo).IsPrimaryKey()
            .Property(l => l.Descricao);
    }

    /// <summary>
    /// The base has already loaded every row into a list, so the sort by Codigo runs in memory;
    /// rows stored as 3, 1, 2 come back as 1, 2, 3.
    /// </summary>
    public List<KeyValuePair<short, string>> ObterTodos() =>
        ObterTodos(_empresaLogada.CompanyDb)
            .OrderBy(l => l.Codigo)
            .Select(l => new KeyValuePair<short, string>(l.Codigo, l.Descricao))
            .ToList();

    /// <summary>
    /// A row of the lookup table.
    /// </summary>
    public class Linha
    {
        public short Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
