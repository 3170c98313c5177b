/*
 * Reads and writes card operators in the logged company's database, keyed by consolidator code and
 * operator code together. The mapping renames ConsolidadorCodigo to CodigoDoConsolidador and Nome
 * to Operadora. Lists built for selection pair each operator's code with its name.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Operadoras;

/// <summary>
/// The card operators of each consolidator (IV_IB_OperadorasDeCartao, as the migrations fill it), in
/// the company database. The external code has no column.
/// </summary>
public class TodasAsOperadoras : Repositorio<OperadoraDeCartao>, ITodasAsOperadoras
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsOperadoras(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<OperadoraDeCartao>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OperadorasDeCartao"))
            .Ignore(o => o.CodigoExterno)
            .Property(o => o.ConsolidadorCodigo).HasColumnName("CodigoDoConsolidador").IsPrimaryKey()
            .Property(o => o.Codigo).IsPrimaryKey()
            .Property(o => o.Nome).HasColumnName("Operadora");
    }

    /// <summary>
    /// Matches the full composite key, so at most one row can qualify.
    /// </summary>
    public OperadoraDeCartao ObterPor(string consolidadorCodigo, string codigo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, o => o.ConsolidadorCodigo == consolidadorCodigo && o.Codigo == codigo);

    /// <summary>
    /// Every operator of the consolidator, whatever its code.
    /// </summary>
    public List<OperadoraDeCartao> ObterTodasPor(string consolidadorCodigo) =>
        ObterPor(_empresaLogada.CompanyDb, o => o.ConsolidadorCodigo == consolidadorCodigo);

    /// <summary>
    /// The key is Codigo and the value is Nome, in the order ObterTodasPor returns them. Example:
    /// an operator with Codigo "01" becomes a pair with key "01" and its Nome as value.
    /// </summary>
    public List<KeyValuePair<string, string>> ObterTodasChavesDeValores(string consolidadorCodigo) =>
        ObterTodasPor(consolidadorCodigo).Select(o => new KeyValuePair<string, string>(o.Codigo, o.Nome)).ToList();

    public void Incluir(List<OperadoraDeCartao> listaDeOperadoras) => Incluir(_empresaLogada.CompanyDb, listaDeOperadoras.ToArray());

    public void Remover(List<OperadoraDeCartao> listaDeOperadoras) => Remover(_empresaLogada.CompanyDb, listaDeOperadoras.ToArray());

    /// <summary>
    /// Returns every operator of every consolidator.
    /// </summary>
    public List<OperadoraDeCartao> ObterTodas() => ObterTodos(_empresaLogada.CompanyDb);

    public void Atualizar(List<OperadoraDeCartao> listaDeOperadoras) => Atualizar(_empresaLogada.CompanyDb, listaDeOperadoras.ToArray());
}
