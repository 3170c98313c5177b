/*
 * Persists renegotiated installments through the Repositorio base, in the add-on database, using
 * the table named by PrefixoDaCobranca("RenegociacaoParcela") with Codigo as identity key.
 * Installments are read by document serial or by one or several renegotiations. They are removed
 * either for a whole renegotiation or one by one through their Codigo.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes;

/// <summary>
/// The installments each renegotiation takes in (IV_IB_RenegociacaoParcela).
/// </summary>
public class TodasAsRenegociacaoParcela : Repositorio<RenegociacaoParcela>, ITodasAsRenegociacaoParcela
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRenegociacaoParcela(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // The combo properties, the SAP object type, the control account and its name, and
        // ValorImpostoRetidoParcial are marked IsNotColumn, so they never reach the table and are
        // not filled by reads.
        fluentMappingBuilder.Entity<RenegociacaoParcela>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoParcela"))
            .Property(e => e.Codigo).IsPrimaryKey().IsIdentity()
            .Property(e => e.TipoDoObjetoDoSap).IsNotColumn()
            .Property(e => e.EmpresaCombo).IsNotColumn()
            .Property(e => e.FilialCombo).IsNotColumn()
            .Property(e => e.FormaDePagamentoCombo).IsNotColumn()
            .Property(e => e.TipoDocumentoCombo).IsNotColumn()
            .Property(e => e.VendedorCombo).IsNotColumn()
            .Property(e => e.ContratoCombo).IsNotColumn()
            .Property(e => e.ContaControle).IsNotColumn()
            .Property(e => e.ContaControleNome).IsNotColumn()
            .Property(e => e.ValorImpostoRetidoParcial).IsNotColumn();
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    /// <summary>
    /// The renegotiated installments of the document with this serial.
    /// </summary>
    public List<RenegociacaoParcela> Obter(int serialDocumento) => ObterPor(Banco, p => p.SerialDaNf == serialDocumento);

    /// <summary>
    /// The installments that this renegotiation takes in.
    /// </summary>
    public List<RenegociacaoParcela> ObterPor(int renegociacaoId) => ObterPor(Banco, p => p.RenegociacaoId == renegociacaoId);

    /// <summary>
    /// With several ids, Contains makes this one query instead of one query per renegotiation.
    /// </summary>
    public List<RenegociacaoParcela> ObterPor(List<int> renegociacaoIds) => ObterPor(Banco, p => renegociacaoIds.Contains(p.RenegociacaoId));

    /// <summary>
    /// Bulk insert. This method does not set Codigo on the inserted items.
    /// </summary>
    public void Adicionar(List<RenegociacaoParcela> parcelas) => Incluir(Banco, parcelas.ToArray());

    public void Atualizar(List<RenegociacaoParcela> parcelas) => Atualizar(Banco, parcelas.ToArray());

    public void RemoverPor(int renegociacaoId) => Remover(Banco, p => p.RenegociacaoId == renegociacaoId);

    public void RemoverPor(List<RenegociacaoParcela> parcelas)
    {
        // The keys are copied into a plain list first, so the delete predicate compares Codigo
        // against integers rather than entities. A null list throws here, before any row is
        // deleted.
        var codigos = parcelas.Select(p => p.Codigo).ToList();
        Remover(Banco, p => codigos.Contains(p.Codigo));
    }
}
