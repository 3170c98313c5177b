/*
 * Records the signatures users give to billing documents under approval, in the add-on's current
 * database, keyed by an identity Codigo. Signatures are added singly or in a batch, updated, and
 * removed by object or by code. They are looked up for one user across several documents.
 */
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.AdministracoesAprovacaoCobranca;

/// <summary>
/// The signatures given to billing documents awaiting approval (IV_IB_AssinaturasAprovacaoCobranca).
/// </summary>
public class TodasAsAssinaturasAprovacaoCobranca : Repositorio<AssinaturasAprovacaoCobranca>, ITodasAsAssinaturasAprovacaoCobranca
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsAssinaturasAprovacaoCobranca(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<AssinaturasAprovacaoCobranca>()
            .HasTableName("IV_IB_AssinaturasAprovacaoCobranca")
            .Property(e => e.Codigo).IsPrimaryKey().IsIdentity();
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public void Adicionar(AssinaturasAprovacaoCobranca assinaturaAprovacaoCobranca) => Incluir(Banco, assinaturaAprovacaoCobranca);

    public void Adicionar(List<AssinaturasAprovacaoCobranca> assinaturasAprovacaoCobranca) => Incluir(Banco, assinaturasAprovacaoCobranca.ToArray());

    public void Atualizar(AssinaturasAprovacaoCobranca assinaturasAprovacaoCobranca) => Atualizar(Banco, assinaturasAprovacaoCobranca);

    /// <summary>
    /// Only the object's Codigo is used, so removal goes through the same key delete as
    /// RemoverPor(int).
    /// </summary>
    public void RemoverPor(AssinaturasAprovacaoCobranca assinaturasAprovacaoCobranca) => RemoverPor(assinaturasAprovacaoCobranca.Codigo);

    public void RemoverPor(int assinaturaId) => Remover(Banco, a => a.Codigo == assinaturaId);

    /// <summary>
    /// Both conditions must hold: the signature belongs to one of the listed documents and was
    /// given by that exact user. Another user's signatures on the same documents are left out.
    /// </summary>
    public List<AssinaturasAprovacaoCobranca> ObterPor(List<string> documentoIds, string usuario) =>
        ObterPor(Banco, a => documentoIds.Contains(a.DocumentoId) && a.Usuario == usuario);
}
