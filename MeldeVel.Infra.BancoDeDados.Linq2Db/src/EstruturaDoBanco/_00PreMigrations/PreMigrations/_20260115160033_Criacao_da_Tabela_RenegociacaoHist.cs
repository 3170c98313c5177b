/*
 * Up returns early when the table exists and otherwise creates it. Down drops the table only when
 * it is present, so both can be repeated without error.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the renegotiation history table on a fresh database, with the columns of its entity (no
/// migration creates it).
/// </summary>
[Migration(20260115160033, "Criação da tabela IV_IB_RenegociacaoHist")]
public class _20260115160033_Criacao_da_Tabela_RenegociacaoHist : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoHist");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // The text limits differ from the other tables here. Ocorrencia allows 4000 characters,
        // while UsuarioProcesso allows only 100. OrigemOcorrenciaId and RenegociacaoId are
        // nullable integers with no foreign key declared. Codigo is an identity key whose
        // constraint is named PK_ plus the table name plus _Codigo.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("Ocorrencia").AsString(4000).Nullable()
            .WithColumn("UsuarioProcesso").AsString(100).Nullable()
            .WithColumn("DataProcesso").AsDateTime().Nullable()
            .WithColumn("OrigemOcorrenciaId").AsInt32().Nullable()
            .WithColumn("RenegociacaoId").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
