/*
 * Adds the template table, keyed by a generated Codigo, only when it is absent, and drops it on
 * rollback when present. FluentMigrator applies migrations in ascending version order, so this one
 * must keep a lower number than the ones that add the remaining columns.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the e-mail template table on a fresh database, with the columns that the later
/// migrations (Inativo, EnviarEmAnexoDanfeXml, TipoId, EnviarEmAnexoXml, EnvioRecorrente,
/// DiasItervaloEnvioRecorrente, TipoDeEnvio) do not add themselves.
/// </summary>
[Migration(20260115160001, "Criação da tabela IV_IB_TemplateEmail")]
public class _20260115160001_Criacao_da_Tabela_TemplateEmail : Migration
{
    /// <summary>
    /// Uses the charging prefix helper. The result also forms the key constraint name: PK_, then
    /// the name, then _Codigo.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("TemplateEmail");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("Descricao").AsString(100).Nullable()
            .WithColumn("DataCadastro").AsDateTime().Nullable()
            .WithColumn("DiasParaEnvioAutomatico").AsBoolean().Nullable()
            .WithColumn("NumeroDiasParaEnvio").AsInt32().Nullable()
            .WithColumn("EmailMensagemCustomizada").AsString(2000).Nullable()
            .WithColumn("EmailAssuntoCustomizado").AsString(254).Nullable()
            .WithColumn("EmailNaoEnviarDocumentoEmAnexo").AsBoolean().Nullable()
            .WithColumn("EmailQueryCustomizada").AsString(4000).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
