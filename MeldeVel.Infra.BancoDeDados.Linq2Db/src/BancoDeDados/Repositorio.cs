/*
 * Base for linq2db repositories of one model type. Every operation goes through Executar. Executar
 * opens a transaction from IControleDeTransacao, takes that transaction's DataConnection for the
 * named database, and makes sure the subclass's DefinirExtrutura mapping is built for that
 * database and type. It then runs the callback and completes the transaction. Table helpers also
 * raise the command timeout and add a nolock hint outside SAP HANA. The final helpers turn a
 * property/value pair and a list of selection conditions into one predicate.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Integridade;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public abstract class Repositorio<TModelo> where TModelo : class
{
    // Cache por (bancoDeDados + tipo) — builda o mapeamento apenas UMA vez por execução do serviço.
    private static readonly ConcurrentDictionary<string, Lazy<bool>> _mapeamentosConstruidos = new();

    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly MapeamentoCache _mapeamentoCache;

    /// <summary>
    /// Seconds, as linq2db's CommandTimeout expects. Only the table helpers set it; the plain
    /// Executar used for writes does not.
    /// </summary>
    private const int TempoMinimoDeTimeOutDeConsulta = 120;

    protected abstract void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder);

    protected Repositorio(IControleDeTransacao controleDeTransacao, MapeamentoCache mapeamentoCache)
    {
        _controleDeTransacao = controleDeTransacao;
        _mapeamentoCache = mapeamentoCache;
    }

    private FluentMappingBuilder CriarMapeamentoApartirDoFluentMappingBuilder(string bancoDeDados, DataConnection dataConnection)
    {
        // Example: database "Prod" and model Loja.Pedido give "Prod::Loja.Pedido", the same key
        // GarantirMapeamentoConstruido uses.
        var chaveCache = $"{bancoDeDados}::{typeof(TModelo).FullName}";
        return _mapeamentoCache.ObterOuCriar(chaveCache, _ => new FluentMappingBuilder(dataConnection.MappingSchema));
    }

    /// <summary>
    /// Complete is reached only if the callback returns without throwing; the using disposes the
    /// transaction on both paths.
    /// </summary>
    protected TReturn Executar<TReturn>(string bancoDeDados, Func<DataConnection, TReturn> insideBanco)
    {
        using var transacao = _controleDeTransacao.Crie();
        var banco = transacao.DataConnection<DataConnection>(bancoDeDados);
        var fluentMappingBuilder = CriarMapeamentoApartirDoFluentMappingBuilder(bancoDeDados, banco);

        GarantirMapeamentoConstruido(bancoDeDados, banco);

        var result = insideBanco.Invoke(banco);
        transacao.Complete();
        return result;
    }

    private void GarantirMapeamentoConstruido(string bancoDeDados, DataConnection db)
    {
        var chaveCache = $"{bancoDeDados}::{typeof(TModelo).FullName}";
        // Lazy<T> + GetOrAdd garante que Build() rode exatamente 1 vez por chave sob concorrência,
        // mesmo se múltiplas threads entrarem no Garantir ao mesmo tempo.
        _ = _mapeamentosConstruidos.GetOrAdd(chaveCache, _ => new Lazy<bool>(() =>
        {
            // The builder comes from _mapeamentoCache under the same key, so DefinirExtrutura
            // fills that cached builder before Build applies it.
            var fluentMappingBuilder = CriarMapeamentoApartirDoFluentMappingBuilder(bancoDeDados, db);
            DefinirExtrutura(fluentMappingBuilder);
            fluentMappingBuilder.Build();
            return true;
        })).Value;
    }

    protected TReturn ExecutarComTabela<TReturn>(string bancoDeDados, Func<ITable<TModelo>, TReturn> insideBanco)
    {
        return Executar(bancoDeDados, banco =>
        {
            banco.CommandTimeout = TempoMinimoDeTimeOutDeConsulta;
            var table = ObterTabela(banco);
            return insideBanco.Invoke(table);
        });
    }
    
    protected TReturn ExecutarComBancoETabela<TReturn>(string bancoDeDados, Func<DataConnection, ITable<TModelo>, TReturn> insideBanco)
    {
        return Executar(bancoDeDados, banco =>
        {
            banco.CommandTimeout = TempoMinimoDeTimeOutDeConsulta;
            var table = ObterTabela(banco);
            return insideBanco.Invoke(banco, table);
        });
    }

    protected ITable<TModelo> ObterTabela(DataConnection db, string dbName = null)
    {
        return ObterTabela<TModelo>(db, dbName);
    }

    /// <summary>
    /// A blank dbName keeps the mapped location. Example: dbName "Prod2" gives SchemaName("Prod2")
    /// on HANA, and on other providers DatabaseName("Prod2") plus the nolock hint.
    /// </summary>
    protected ITable<T> ObterTabela<T>(DataConnection db, string dbName = null) where T : class
    {
        if (string.IsNullOrWhiteSpace(dbName))
        {
            return EhHana(db)
                ? db.GetTable<T>()
                : db.GetTable<T>().With("nolock");
        }
        return EhHana(db)
            ? db.GetTable<T>().SchemaName(dbName)
            : db.GetTable<T>().DatabaseName(dbName).With("nolock");
    }

    /// <summary>
    /// Case-sensitive substring match on the provider name.
    /// </summary>
    public bool EhHana(DataConnection db)
    {
        return db.DataProvider.Name.Contains("SapHana");
    }

    /// <summary>
    /// Alias of ObterTodos, which loads the whole table through ObterPor without a predicate.
    /// </summary>
    public List<TModelo> ObterTodas(string bancoDeDados)
    {
        return ObterTodos(bancoDeDados);
    }
    
    public List<TModelo> ObterTodos(string bancoDeDados)
    {
        return ObterPor(bancoDeDados);
    }

    protected List<TModelo> ObterPor(string bancoDeDados, Expression<Func<TModelo, bool>> predicate = null)
    {
        return ExecutarComTabela(bancoDeDados, tabela =>
        {
            var lista = predicate is not null ? tabela.Where(predicate) : tabela.AsQueryable();
            return lista.ToList();
        });
    }
    
    /// <summary>
    /// Returns null when nothing matches; with no ordering, the database decides which row comes
    /// first.
    /// </summary>
    protected TModelo ObterSimplesPor(string bancoDeDados, Expression<Func<TModelo, bool>> predicate = null)
    {
        return ExecutarComTabela(bancoDeDados, tabela =>
        {
            var lista = predicate is not null ? tabela.Where(predicate) : tabela.AsQueryable();
            return lista.FirstOrDefault();
        });
    }

    /// <summary>
    /// One insert per model, all inside a single transaction; the default return only fills
    /// Executar's generic result.
    /// </summary>
    public void Incluir(string bancoDeDados, params TModelo[] modelos)
    {
        Executar(bancoDeDados, db =>
        {
            foreach (var modelo in modelos)
            {
                db.Insert(modelo);
            }

            return default(TModelo);
        });
    }

    /// <summary>
    /// Sends all models in one linq2db BulkCopy call.
    /// </summary>
    public void IncluirBook(string bancoDeDados, params TModelo[] modelos)
    {
        Executar(bancoDeDados, db =>
        {
            db.BulkCopy(modelos);
            return default(TModelo);
        });
    }

    /// <summary>
    /// The identity comes back as object, and callers convert it to the key type.
    /// </summary>
    public object IncluirComIdentity(string bancoDeDados, TModelo modelo)
    {
        return Executar(bancoDeDados, banco =>
        {
            return banco.InsertWithIdentity(modelo);
        });
    }

    public void Atualizar(string bancoDeDados, params TModelo[] modelos)
    {
        Executar(bancoDeDados, db =>
        {
            foreach (var modelo in modelos)
            {
                db.Update(modelo);
            }

            return default(TModelo);
        });
    }

    public void Remover(string bancoDeDados, params TModelo[] modelos)
    {
        Executar(bancoDeDados, db =>
        {
            foreach (var modelo in modelos)
            {
                db.Delete(modelo);
            }

            return default(TModelo);
        });
    }

    /// <summary>
    /// Runs one DELETE with the predicate as its WHERE clause, without loading rows; the deleted
    /// count is discarded.
    /// </summary>
    protected void Remover(string bancoDeDados, Expression<Func<TModelo, bool>> predicate)
    {
        ExecutarComTabela(bancoDeDados, table => table.Where(predicate).Delete());
    }

    /// <summary>
    /// Returns null, meaning no filter, when the property name is empty or the value is null or
    /// prints as empty; otherwise it builds a contains test. Example: ("Nome", "") gives null.
    /// </summary>
    private Expression<Func<TModelo, bool>> ObterExpressaoParaPropriedade(string propriedade, object valor)
    {
        var valorIsNullOrEmpty = string.IsNullOrEmpty(valor?.ToString());
        var propriedadeIsNullOrEmpty = string.IsNullOrEmpty(propriedade);
        return valorIsNullOrEmpty || propriedadeIsNullOrEmpty ? null : ExtencoesParaLambdaDinamica.ObterExpressaoDinamicaQueContenha<TModelo>(propriedade, valor);
    }

    /// <summary>
    /// Igual builds an equality test and any other operation a contains test. Each later condition
    /// joins the running result by its own CriterioConsulta, so the first condition's criterion is
    /// unused. Example: A, B(Or), C(And) gives (A || B) &amp;&amp; C. A null list returns null.
    /// </summary>
    private Expression<Func<TModelo, bool>> ObterExpressaoParaCondicao(List<CondicaoListaDeSelecao> condicaoLista)
    {
        if (condicaoLista is null) return null;

        Expression<Func<TModelo, bool>> result = null;
        foreach (var condicao in condicaoLista)
        {
            var vazia = condicao.Filtros.Any();
            if (vazia) continue;

            var expressaoDaCondicao = condicao.Operacao == CondicaoOperacaoEnum.Igual
                ? ExtencoesParaLambdaDinamica.ObterExpressaoDinamicaDeIgualdade<TModelo>(condicao.Propriedade, condicao.ValorDaPropriedade)
                : ExtencoesParaLambdaDinamica.ObterExpressaoDinamicaQueContenha<TModelo>(condicao.Propriedade, condicao.ValorDaPropriedade);

            result = result is null
                ? expressaoDaCondicao
                : (condicao.CriterioConsulta==CriterioConsultaEnum.Or
                    ? result.CombinarComAClausulaOr<TModelo>(expressaoDaCondicao)
                    : result.CombinarComAClausulaAnd<TModelo>(expressaoDaCondicao));
        }

        return result;
    }

    /// <summary>
    /// And-joins both filters when both exist; otherwise it returns whichever exists, or null,
    /// which ObterPor treats as no filter.
    /// </summary>
    protected Expression<Func<TModelo, bool>> ObterExpressao(string propriedade, object valor, List<CondicaoListaDeSelecao> condicaoLista)
    {
        var expressaoDaPropriedade = ObterExpressaoParaPropriedade(propriedade, valor);
        var expressaoDaCondicao = ObterExpressaoParaCondicao(condicaoLista);

        if (expressaoDaPropriedade is not null && expressaoDaCondicao is not null)
            return expressaoDaPropriedade.CombinarComAClausulaAnd<TModelo>(expressaoDaCondicao);

        return expressaoDaPropriedade is null
                   ? expressaoDaCondicao
                   : expressaoDaPropriedade;
    }
}
