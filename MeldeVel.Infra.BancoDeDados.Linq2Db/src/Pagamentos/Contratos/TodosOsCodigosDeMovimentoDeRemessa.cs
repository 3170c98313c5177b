using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos;

/// <summary>
/// The generic remittance movement codes, as the migration that creates
/// IV_IB_CodigoMovimentoRemessaGenerico stores them.
/// </summary>
public class TodosOsCodigosDeMovimentoDeRemessa : Repositorio<CodigoDeMovimentoDeRemessa>, ITodosOsCodigosDeMovimentoDeRemessa
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsCodigosDeMovimentoDeRemessa(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<CodigoDeMovimentoDeRemessa>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("CodigoMovimentoRemessaGenerico"))
            .Property(c => c.Codigo).IsPrimaryKey()
            .Property(c => c.Descricao);
    }

    /// <summary>
    /// The stored codes and, first, the plain inclusion (-1, CodigoMovimentoRemessaEnum.InclusaoDePagamento),
    /// which contracts store and the table's seeds do not hold.
    /// </summary>
    public List<CodigoDeMovimentoDeRemessa> ObterTodos() =>
        ObterTodos(_empresaLogada.CompanyDb).Prepend(new CodigoDeMovimentoDeRemessa { Codigo = (int)CodigoMovimentoRemessaEnum.InclusaoDePagamento, Descricao = "Inclusão de Pagamento" })
            .OrderBy(c => c.Codigo).ToList();

    public List<KeyValuePair<int, string>> ObterTodosChavesDeValores() =>
        ObterTodos().Select(c => new KeyValuePair<int, string>(c.Codigo, c.Descricao)).ToList();
}
