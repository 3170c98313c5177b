using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Adds to BoletosImportacaoLinha the columns that its entity (a line of a slip import: billing
/// type, the document's company, partner's registration, final beneficiary, NFS-e, billing state
/// and city, PIX data, payment terms, billing information) maps and that no earlier migration adds,
/// each only where it is missing.
/// </summary>
[Migration(20261213220021, "Criação dos campos mapeados na tabela [BoletosImportacaoLinha]")]
public class _20261213220021_Criacao_Dos_Campos_Mapeados_Na_Tabela_BoletosImportacaoLinha : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BoletosImportacaoLinha");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoCobranca")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmpresaIdDocumento")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "InscricaoParceiro")?.AsString(100).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "BeneficiarioFinalCodigo")?.AsString(150).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "BeneficiarioFinalNome")?.AsString(255).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NumeroNfse")?.AsString(100).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "UfCobranca")?.AsString(10).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoMunicipioCobranca")?.AsString(20).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "QrCodePix")?.AsString(4000).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "LinkUrlPix")?.AsString(500).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "QueryNfse")?.AsString(500).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TxIdPix")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CondicaoDePagamentoCodigo")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "InformacaoCobranca")?.AsString(4000).Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
