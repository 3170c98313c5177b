/*
 * Stores and reads CredenciamentoExterno records in the add-on database. DefinirExtrutura maps the
 * entity to the billing-prefixed CredenciamentoExterno table, with Codigo as an identity primary
 * key. Every public method passes the connection from IBancoDeDadosAddon, together with a filter,
 * to a Repositorio base helper. Lookups go by Codigo, by a list of Codigo values, by IdExterno, or
 * by partner code, external item and company id together.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CredenciamentosExterno;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CredenciamentosExterno;

/// <summary>
/// The external accreditations of the partners (IV_IB_CredenciamentoExterno, as the billing
/// migrations create it), in the add-on database.
/// </summary>
public class TodosOsCredenciamentoExterno : Repositorio<CredenciamentoExterno>, ITodosOsCredenciamentoExterno
{
    /// <summary>
    /// Every method reads BancoDeDados from this at call time, so the class never keeps a
    /// connection of its own.
    /// </summary>
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsCredenciamentoExterno(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Because Codigo is marked as identity, the database assigns its value on insert rather
        // than taking it from the entity.
        fluentMappingBuilder.Entity<CredenciamentoExterno>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CredenciamentoExterno"))
            .Property(c => c.Codigo).IsPrimaryKey().IsIdentity();
    }

    /// <summary>
    /// The list is copied to an array before the base Incluir receives it, so later changes to the
    /// list do not affect this call.
    /// </summary>
    public void Incluir(List<CredenciamentoExterno> credenciamentoExterno) =>
        Incluir(_bancoDeDadosAddon.BancoDeDados, credenciamentoExterno.ToArray());

    public List<CredenciamentoExterno> ObterTodos() => ObterTodos(_bancoDeDadosAddon.BancoDeDados);

    public List<CredenciamentoExterno> ObterTodosPor(int[] id) => ObterPor(_bancoDeDadosAddon.BancoDeDados, c => id.Contains(c.Codigo));

    public CredenciamentoExterno? ObterPorId(int id) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, c => c.Codigo == id);

    public CredenciamentoExterno? ObterPorIdExterno(string idExterno) =>
        ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, c => c.IdExterno == idExterno);

    /// <summary>
    /// All three values must match. The same partner and item under another empresaId is not
    /// returned.
    /// </summary>
    public CredenciamentoExterno? ObterPorParceiroItemExterno(string codigoParceiro, string itemExterno, int empresaId) =>
        ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados,
            c => c.CodigoParceiro == codigoParceiro && c.ItemExterno == itemExterno && c.EmpresaId == empresaId);
}
