/*
 * Adds the company certificate table when absent, and on rollback drops it with its rows when
 * present. Each row is keyed by a generated Codigo and tied to a company through the EmpresaCodigo
 * integer column.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the local company's certificate table on a fresh database, with the columns of its
/// entity; a later migration copies its rows to IV_IB_Certificado.
/// </summary>
[Migration(20260115160008, "Criação da tabela IV_IB_EmpresaLocalCertificado")]
public class _20260115160008_Criacao_da_Tabela_EmpresaLocalCertificado : Migration
{
    /// <summary>
    /// Shared by both existence checks, the create, the drop and the key name (PK_, the name,
    /// _Codigo).
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("EmpresaLocalCertificado");

    public override void Up()
    {
        // A rerun on a database that already has the table queues nothing.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("EmpresaCodigo").AsInt32().Nullable()
            .WithColumn("Certificado").AsString(100).Nullable()
            .WithColumn("SerieCertificado").AsString(100).Nullable()
            .WithColumn("DataDeExpiracao").AsDateTime().Nullable()
            .WithColumn("SenhaCertificado").AsString(254).Nullable()
            .WithColumn("ArquivoId").AsInt32().Nullable()
            .WithColumn("NomeDoArquivo").AsString(254).Nullable()
            .WithColumn("DataCriacao").AsDateTime().Nullable()
            .WithColumn("UsuarioCriacao").AsString(50).Nullable()
            .WithColumn("DataAlteracao").AsDateTime().Nullable()
            .WithColumn("UsuarioAlteracao").AsString(50).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
