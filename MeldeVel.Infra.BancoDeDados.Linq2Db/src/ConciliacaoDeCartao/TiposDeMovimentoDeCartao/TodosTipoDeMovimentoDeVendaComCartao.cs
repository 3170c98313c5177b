/*
 * Reads the card movement types of the logged company's database as integer-keyed pairs for
 * selection, mapping Codigo to the Key column and Descricao to Value.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeMovimentoDeVendaCartao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TiposDeMovimentoDeCartao;

/// <summary>
/// The card movement types (IV_IB_TiposDeMovimentoDeCartao, Key and Value, as the migrations fill
/// it), in the company database.
/// </summary>
public class TodosTipoDeMovimentoDeVendaComCartao : Repositorio<TipoDeMovimentoDeVendaComCartao>, ITodosTipoDeMovimentoDeVendaComCartao
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosTipoDeMovimentoDeVendaComCartao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<TipoDeMovimentoDeVendaComCartao>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TiposDeMovimentoDeCartao"))
            .Property(t => t.Codigo).HasColumnName("Key").IsPrimaryKey()
            .Property(t => t.Descricao).HasColumnName("Value");
    }

    /// <summary>
    /// Loads the whole table and turns each row into a pair. Example: a row whose Key is 2 becomes
    /// a pair with key 2 and its Value text.
    /// </summary>
    public List<KeyValuePair<int, string>> ObterTodos() =>
        ObterTodos(_empresaLogada.CompanyDb).Select(t => new KeyValuePair<int, string>(t.Codigo, t.Descricao)).ToList();
}
