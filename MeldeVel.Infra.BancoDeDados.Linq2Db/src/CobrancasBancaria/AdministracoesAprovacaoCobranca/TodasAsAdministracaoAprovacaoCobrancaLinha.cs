/*
 * Keeps the approver lines of each billing approval scheme, tied to it by AdmAprovacaoCobrancaId,
 * in the add-on's current database. Lines are written and updated in batches from lists. They are
 * removed either all at once for a scheme or individually by their Codigo.
 */
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.AdministracoesAprovacaoCobranca;

/// <summary>
/// The approvers of each billing approval scheme and their limits (IV_IB_AdministracaoAprovacaoCobrancaLinha).
/// </summary>
public class TodasAsAdministracaoAprovacaoCobrancaLinha : Repositorio<AdministracaoAprovacaoCobrancaLinha>, ITodasAsAdministracaoAprovacaoCobrancaLinha
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsAdministracaoAprovacaoCobrancaLinha(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<AdministracaoAprovacaoCobrancaLinha>()
            .HasTableName("IV_IB_AdministracaoAprovacaoCobrancaLinha")
            .Property(e => e.Codigo).IsPrimaryKey().IsIdentity();
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    /// <summary>
    /// The list is copied to an array and inserted in one call; the identity codes are not read
    /// back onto the objects here.
    /// </summary>
    public void Adicionar(List<AdministracaoAprovacaoCobrancaLinha> administracaoAprovacaoCobrancaLinhas) =>
        Incluir(Banco, administracaoAprovacaoCobrancaLinhas.ToArray());

    public void Atualizar(List<AdministracaoAprovacaoCobrancaLinha> administracaoAprovacaoCobrancaLinhas) =>
        Atualizar(Banco, administracaoAprovacaoCobrancaLinhas.ToArray());

    /// <summary>
    /// Deletes every line of the scheme and leaves the scheme row itself untouched.
    /// </summary>
    public void RemoverPor(int administracaoAprovacaoCobrancaId) => Remover(Banco, l => l.AdmAprovacaoCobrancaId == administracaoAprovacaoCobrancaId);

    public void RemoverPor(List<AdministracaoAprovacaoCobrancaLinha> administracaoAprovacaoCobrancaLinhas)
    {
        // Only the codes are kept, so the delete matches rows by primary key whatever other values
        // the objects hold.
        var codigos = administracaoAprovacaoCobrancaLinhas.Select(l => l.Codigo).ToList();
        Remover(Banco, l => codigos.Contains(l.Codigo));
    }

    /// <summary>
    /// Returns all lines of one scheme, selected by AdmAprovacaoCobrancaId.
    /// </summary>
    public List<AdministracaoAprovacaoCobrancaLinha> ObterPor(int administracaoAprovacaoCobrancaId) =>
        ObterPor(Banco, l => l.AdmAprovacaoCobrancaId == administracaoAprovacaoCobrancaId);
}
