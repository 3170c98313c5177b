/*
 * Adds the table with an identity Codigo key and nullable Usuario, DataAssinatura and DocumentoId
 * columns. Up returns at once when a table of that name already exists, leaving it unchanged. Down
 * drops the table only when it is present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the billing approval signature table on a fresh database, with the columns of its entity
/// (no migration creates it).
/// </summary>
[Migration(20260115160022, "Criação da tabela IV_IB_AssinaturasAprovacaoCobranca")]
public class _20260115160022_Criacao_da_Tabela_AssinaturasAprovacaoCobranca : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AssinaturasAprovacaoCobranca");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // DocumentoId holds text of up to 254 characters, so the identifier it stores need not be
        // numeric.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity()
            .WithColumn("Usuario").AsString(254).Nullable()
            .WithColumn("DataAssinatura").AsDateTime().Nullable()
            .WithColumn("DocumentoId").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
