/*
 * Persists the journal entries generated from a cheque custody return in the add-on database via
 * Repositorio. Entries are read, and can be deleted all at once, by RetornoId, or inserted and
 * removed as lists.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos;

/// <summary>
/// Journal entries of the cheque custody returns (IV_IB_CustodiaDeChequeRetornoLancamento), in the add-on database.
/// </summary>
public class TodasAsCustodiaDeChequeRetornoLancamento : Repositorio<CustodiaDeChequeRetornoLancamento>, ITodasAsCustodiaDeChequeRetornoLancamento
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsCustodiaDeChequeRetornoLancamento(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Gives every entry of the return as a list.
    /// </summary>
    public List<CustodiaDeChequeRetornoLancamento> ObterPor(int retornoId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, l => l.RetornoId == retornoId);

    /// <summary>
    /// Copied to an array for the base overload; a null list throws NullReferenceException before
    /// any database call.
    /// </summary>
    public void Incluir(List<CustodiaDeChequeRetornoLancamento> retornoLancamentos) => Incluir(_bancoDeDadosAddon.BancoDeDados, retornoLancamentos.ToArray());

    public void Remover(List<CustodiaDeChequeRetornoLancamento> retornoLancamentos) => Remover(_bancoDeDadosAddon.BancoDeDados, retornoLancamentos.ToArray());

    /// <summary>
    /// A predicate delete on RetornoId clears all entries of the return in one call.
    /// </summary>
    public void Remover(int retornoId) => Remover(_bancoDeDadosAddon.BancoDeDados, l => l.RetornoId == retornoId);
}
