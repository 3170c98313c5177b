/*
 * Persists the history entries of renegotiations through the Repositorio base, in the add-on
 * database, using the table named by PrefixoDaCobranca("RenegociacaoHist"). Entries are read,
 * updated and removed per renegotiation, and reads come back ordered by Codigo.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Ocorrencias;

/// <summary>
/// The history of each renegotiation (IV_IB_RenegociacaoHist).
/// </summary>
public class TodasAsRenegociacaoHistorico : Repositorio<RenegociacaoHistorico>, ITodasAsRenegociacaoHistorico
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRenegociacaoHistorico(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Codigo is an identity key that the database generates. OrigemOcorrenciaEnum and
        // OrigemCombo are marked IsNotColumn, so they are neither stored nor loaded.
        fluentMappingBuilder.Entity<RenegociacaoHistorico>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoHist"))
            .Property(e => e.Codigo).IsPrimaryKey().IsIdentity()
            .Property(e => e.OrigemOcorrenciaEnum).IsNotColumn()
            .Property(e => e.OrigemCombo).IsNotColumn();
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    /// <summary>
    /// The ordering runs in memory on the list the base returns. Ascending Codigo, the identity,
    /// puts earlier inserts first.
    /// </summary>
    public List<RenegociacaoHistorico> ObterPor(int renegociacaoId) => ObterPor(Banco, h => h.RenegociacaoId == renegociacaoId).OrderBy(h => h.Codigo).ToList();

    /// <summary>
    /// Inserts the whole array in one base call. Nothing here writes the generated Codigo back onto
    /// the items.
    /// </summary>
    public void Incluir(List<RenegociacaoHistorico> historicos) => Incluir(Banco, historicos.ToArray());

    public void Atualizar(List<RenegociacaoHistorico> historicos) => Atualizar(Banco, historicos.ToArray());

    /// <summary>
    /// Deletes every entry of the renegotiation with one predicate-based delete, including entries
    /// the caller never loaded.
    /// </summary>
    public void RemoverPor(int renegociacaoId) => Remover(Banco, h => h.RenegociacaoId == renegociacaoId);
}
