/*
 * Adds the credit-administration history table under its first name, skipping creation when either
 * that name or the renamed one is present. On rollback it drops the first-named table if it
 * exists. Each row, keyed by a generated Codigo, records a status, a message of up to 4000
 * characters, a user and a timestamp.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the credit-administration history table on a fresh database under its first name (a
/// later migration renames it ArquivosAdministracaoDeCreditoHistorico), with the columns of that
/// entity but TipoMovimentoId, which a later migration adds.
/// </summary>
[Migration(20260115160011, "Criação da tabela IV_IB_AdministracaoDeCreditoHistorico")]
public class _20260115160011_Criacao_da_Tabela_AdministracaoDeCreditoHistorico : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoDeCreditoHistorico");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists()
            || Schema.Table(BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ArquivosAdministracaoDeCreditoHistorico")).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("BoletoId").AsInt32().Nullable()
            .WithColumn("DocumentoId").AsString(50).Nullable()
            .WithColumn("TipoDocumentoId").AsInt32().Nullable()
            .WithColumn("ConvenioId").AsInt32().Nullable()
            .WithColumn("RemessaId").AsInt32().Nullable()
            .WithColumn("DataRemessa").AsDateTime().Nullable()
            .WithColumn("CotasAReceberId").AsInt32().Nullable()
            .WithColumn("EmpresaId").AsInt32().Nullable()
            .WithColumn("AdminCreditoStatus").AsInt32().Nullable()
            .WithColumn("Mensagem").AsString(4000).Nullable()
            .WithColumn("Usuario").AsString(50).Nullable()
            .WithColumn("DataHistorico").AsDateTime().Nullable();
    }

    public override void Down()
    {
        // Only the first name is checked, so once renamed the table survives this rollback.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
