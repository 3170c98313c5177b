/*
 * Adds a table keyed by an identity Codigo, with a nullable OcorrenciaId and two nullable
 * 254-character texts, Motivo and Descricao. Up leaves an existing table as it finds it, columns
 * included. Down drops the table only when it is present, so either step can run whether or not
 * the table is there.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the cheque-custody return occurrence reason table on a fresh database, with the columns
/// of its entity (no migration creates it).
/// </summary>
[Migration(20260115160027, "Criação da tabela IV_IB_CustodiaDeChequeRetornoOcorrenciaMotivo")]
public class _20260115160027_Criacao_da_Tabela_CustodiaDeChequeRetornoOcorrenciaMotivo : Migration
{
    /// <summary>
    /// One name serves the existence checks, the create, the drop and the key name
    /// PK_&lt;name&gt;_Codigo.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CustodiaDeChequeRetornoOcorrenciaMotivo");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("OcorrenciaId").AsInt32().Nullable()
            .WithColumn("Motivo").AsString(254).Nullable()
            .WithColumn("Descricao").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
