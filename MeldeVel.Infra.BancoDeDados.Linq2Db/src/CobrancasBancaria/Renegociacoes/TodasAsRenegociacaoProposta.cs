/*
 * Persists the installments proposed by renegotiations through the Repositorio base, in the add-on
 * database, using the table named by PrefixoDaCobranca("RenegociacaoProposta"). Inserts go one row
 * at a time, so after Adicionar each proposal object carries its generated Codigo. Reads and
 * whole-renegotiation deletes go by RenegociacaoId, and item deletes go by Codigo.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes;

/// <summary>
/// The installments proposed by each renegotiation (IV_IB_RenegociacaoProposta).
/// </summary>
public class TodasAsRenegociacaoProposta : Repositorio<RenegociacaoProposta>, ITodasAsRenegociacaoProposta
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRenegociacaoProposta(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Codigo is the identity key. DocumentoId, ParcelasRateio, the combo properties and
        // ValorParcelaSemEncargos are IsNotColumn, so they are left out of inserts, updates and
        // selects.
        fluentMappingBuilder.Entity<RenegociacaoProposta>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoProposta"))
            .Property(e => e.Codigo).IsPrimaryKey().IsIdentity()
            .Property(e => e.GerarBoletoCombo).IsNotColumn()
            .Property(e => e.FormaDePgtoCombo).IsNotColumn()
            .Property(e => e.DocumentoId).IsNotColumn()
            .Property(e => e.ParcelasRateio).IsNotColumn()
            .Property(e => e.ValorParcelaSemEncargos).IsNotColumn();
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public List<RenegociacaoProposta> ObterPor(int renegociacaoId) => ObterPor(Banco, p => p.RenegociacaoId == renegociacaoId);

    public List<RenegociacaoProposta> ObterPor(List<int> renegociacaoIds) => ObterPor(Banco, p => renegociacaoIds.Contains(p.RenegociacaoId));

    public int Adiconar(RenegociacaoProposta proposta)
    {
        // The identity returned by the insert is converted to int and set on the proposal before
        // it is returned.
        proposta.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, proposta));
        return proposta.Codigo;
    }

    /// <summary>
    /// Calls Adiconar for each item instead of doing a bulk insert, so every proposal in the list
    /// gets its Codigo. For N proposals that means N inserts.
    /// </summary>
    public void Adicionar(List<RenegociacaoProposta> propostas) => propostas.ForEach(p => Adiconar(p));

    public void Atualizar(List<RenegociacaoProposta> propostas) => Atualizar(Banco, propostas.ToArray());

    public void RemoverPor(int renegociacaoId) => Remover(Banco, p => p.RenegociacaoId == renegociacaoId);

    public void RemoverPor(List<RenegociacaoProposta> propostas)
    {
        // Collects the keys first, so the delete matches only these proposals by Codigo and leaves
        // the other proposals of the same renegotiation.
        var codigos = propostas.Select(p => p.Codigo).ToList();
        Remover(Banco, p => codigos.Contains(p.Codigo));
    }
}
