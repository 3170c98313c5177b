/*
 * Persists the apportionments of proposed installments through the Repositorio base, in the add-on
 * database, using the table named by PrefixoDaCobranca("RenegociacaoParcelaRateio"). The read and
 * the bulk delete by id list compare against PropostaId, while the entity-list delete matches each
 * row's own Codigo.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes;

/// <summary>
/// How each proposed installment splits over the renegotiated installments (IV_IB_RenegociacaoParcelaRateio), keyed by the proposal.
/// </summary>
public class TodasAsRenegociacaoParcelaRateio : Repositorio<RenegociacaoParcelaRateio>, ITodasAsRenegociacaoParcelaRateio
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRenegociacaoParcelaRateio(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Codigo is the identity key. ValoLiquido is IsNotColumn, so it is neither saved nor
        // loaded.
        fluentMappingBuilder.Entity<RenegociacaoParcelaRateio>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoParcelaRateio"))
            .Property(e => e.Codigo).IsPrimaryKey().IsIdentity()
            .Property(e => e.ValoLiquido).IsNotColumn();
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    /// <summary>
    /// The splits of the proposals given.
    /// </summary>
    public List<RenegociacaoParcelaRateio> ObterPor(List<int> renegociacaoIds) => ObterPor(Banco, r => renegociacaoIds.Contains(r.PropostaId));

    /// <summary>
    /// Bulk insert. The generated Codigo is not written back onto the rateios here.
    /// </summary>
    public void Adicionar(List<RenegociacaoParcelaRateio> rateios) => Incluir(Banco, rateios.ToArray());

    public void Atualizar(List<RenegociacaoParcelaRateio> rateios) => Atualizar(Banco, rateios.ToArray());

    /// <summary>
    /// As in ObterPor, the ids are matched against PropostaId, so they must be proposal keys.
    /// </summary>
    public void RemoverPor(List<int> renegociacaoIds) => Remover(Banco, r => renegociacaoIds.Contains(r.PropostaId));

    public void RemoverPor(List<RenegociacaoParcelaRateio> rateios)
    {
        // Only the Codigo of each rateio is kept, so the delete removes exactly these rows and
        // leaves the other rows of the same proposal.
        var codigos = rateios.Select(r => r.Codigo).ToList();
        Remover(Banco, r => codigos.Contains(r.Codigo));
    }
}
