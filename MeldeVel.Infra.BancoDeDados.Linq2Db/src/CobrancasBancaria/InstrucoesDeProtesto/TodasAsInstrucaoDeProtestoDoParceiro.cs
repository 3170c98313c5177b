/*
 * Stores, in the add-on database, the protest instruction each partner has under a contract. Rows
 * are read by contract alone, by contract and instruction, or by contract and partner code.
 * Inserts and updates take whole lists. Removal collects the entities' Codigo values and deletes
 * by them in a single predicate.
 */
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.InstrucoesDeProtesto;

/// <summary>
/// The protest instruction each business partner gets under each bank contract (IV_IB_InstructionProtestPartner).
/// </summary>
public class TodasAsInstrucaoDeProtestoDoParceiro : Repositorio<InstrucaoDeProtestoDoParceiro>, ITodasAsInstrucaoDeProtestoDoParceiro
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsInstrucaoDeProtestoDoParceiro(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public List<InstrucaoDeProtestoDoParceiro> ObterTodasPor(int contratoId) => ObterPor(Banco, i => i.ContratoId == contratoId);

    /// <summary>
    /// Narrows the contract's rows to one instruction id but still returns every match as a list.
    /// </summary>
    public List<InstrucaoDeProtestoDoParceiro> ObterTodasPor(int contratoId, int instrucaoId) =>
        ObterPor(Banco, i => i.ContratoId == contratoId && i.InstrucaoProtestoId == instrucaoId);

    public void Incluir(List<InstrucaoDeProtestoDoParceiro> instrucoesDoParceiro) => Incluir(Banco, instrucoesDoParceiro.ToArray());

    public void Atualizar(List<InstrucaoDeProtestoDoParceiro> instrucoesDoParceiro) => Atualizar(Banco, instrucoesDoParceiro.ToArray());

    public void Remover(List<InstrucaoDeProtestoDoParceiro> instrucoesDoParceiro)
    {
        // Only the Codigo of each entity is used, so its other fields don't affect the delete; an
        // empty list deletes nothing.
        var codigos = instrucoesDoParceiro.Select(i => i.Codigo).ToList();
        Remover(Banco, i => codigos.Contains(i.Codigo));
    }

    /// <summary>
    /// Applies the same contract scope, narrowed to one partner code.
    /// </summary>
    public List<InstrucaoDeProtestoDoParceiro> ObterTodasPor(int contratoId, string parceiroCodigo) =>
        ObterPor(Banco, i => i.ContratoId == contratoId && i.ParceiroCodigo == parceiroCodigo);
}
