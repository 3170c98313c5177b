/*
 * Adds the credit-administration table under its first name when neither that name nor the renamed
 * one exists, and drops the first-named table on rollback. Checking both names lets Up run on a
 * database where the rename has already happened without recreating the old table beside the new
 * one.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the credit-administration table on a fresh database under its first name (a later
/// migration renames it ArquivosAdministracaoDeCredito), with the columns of that entity but those
/// later migrations add, plus DataGeracaoBoleto and DataBoleto, which a later migration drops.
/// </summary>
[Migration(20260115160010, "Criação da tabela IV_IB_AdministracaoDeCredito")]
public class _20260115160010_Criacao_da_Tabela_AdministracaoDeCredito : Migration
{
    /// <summary>
    /// Only the first name is stored here. The renamed one is built inline in Up and is never read
    /// by Down.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoDeCredito");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()
            || Schema.Table(BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ArquivosAdministracaoDeCredito")).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ConvenioId").AsInt32().Nullable()
            .WithColumn("RemessaId").AsInt32().Nullable()
            .WithColumn("DataRemessa").AsDateTime().Nullable()
            .WithColumn("OperacaoId").AsInt32().Nullable()
            .WithColumn("AdminCreditoStatus").AsInt32().Nullable()
            .WithColumn("BoletoId").AsInt32().Nullable()
            .WithColumn("BoletoStatus").AsInt32().Nullable()
            .WithColumn("NossoNumero").AsString(50).Nullable()
            .WithColumn("ValorBoleto").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorDaParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("BoletoVencimento").AsDateTime().Nullable()
            .WithColumn("DataDeposito").AsDateTime().Nullable()
            .WithColumn("EmpresaId").AsInt32().Nullable()
            .WithColumn("ContasAReceberId").AsInt32().Nullable()
            .WithColumn("DocumentoId").AsString(50).Nullable()
            .WithColumn("TipoDocumentoId").AsInt32().Nullable()
            .WithColumn("ParcelaId").AsInt32().Nullable()
            .WithColumn("ParceiroCodigo").AsString(15).Nullable()
            .WithColumn("ParceiroNome").AsString(100).Nullable()
            .WithColumn("DataGeracaoBoleto").AsDateTime().Nullable()
            .WithColumn("DataBoleto").AsDateTime().Nullable();
    }

    public override void Down()
    {
        // Down looks only at the first name, so after the rename it finds nothing and drops
        // nothing.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
