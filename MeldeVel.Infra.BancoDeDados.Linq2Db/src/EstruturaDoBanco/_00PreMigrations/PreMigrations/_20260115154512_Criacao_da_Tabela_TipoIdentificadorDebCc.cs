/*
 * FluentMigrator migration that ensures the prefixed TipoIdentificadorDebCc lookup table, with an
 * integer key and a description of up to 100 characters. If the table already exists, only the
 * columns the helper hands back are defined, and no rows are inserted. If it is created here, it
 * is seeded with two rows, IDs 0 and 1. Down drops the table when present, together with any rows
 * in it.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115154512, "Criação da tabela IV_IB_TipoIdentificadorDebCc")]
public class _20260115154512_Criacao_da_Tabela_TipoIdentificadorDebCc : Migration
{
    /// <summary>
    /// The literal passes through PrefixoDeTabela, and every check and change below uses the
    /// prefixed result.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TipoIdentificadorDebCc");

    public override void Up()
    {
        var tabelaExiste = Schema.Table(_nomeDaTabela).Exists();

        if (tabelaExiste)
        {
            // When the helper returns null, the ?. leaves that column untouched.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?
                .AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").NotNullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description")?
                .AsString(100).Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").NotNullable()
                .WithColumn("Description").AsString(100).Nullable();
            // The seed rows are inserted only on this branch, so a table that already exists never
            // receives IDs 0 and 1 from this migration.
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 0,
                Description = "Código do Cliente no Banco"
            });
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                ID = 1,
                Description = "Código do Cliente na Empresa"
            });
        }
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
