/*
 * Sets up a lookup table with an integer Id primary key, a Description and a FormatCode, each text
 * column up to 100 characters and nullable. When the table is missing, Up creates it and seeds six
 * rows with Ids 0 to 5. When the table exists, Up only passes the three columns through the column
 * helper and inserts no rows. The existence check queries the database while Up runs, but the
 * create and insert steps are queued and then applied in the order written. Down drops the table
 * whenever it exists, whichever branch Up took.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


/// <summary>
/// FluentMigrator orders and records migrations by this version number, 20260115154513, not by the
/// class name, so this one runs after the 154502 to 154511 migrations beside it.
/// </summary>
[Migration(20260115154513, "Criação da tabela IV_IB_StatementPrecedent")]
public class _20260115154501_Criacao_da_Tabela_StatementPrecedent : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("StatementPrecedent");

    public override void Up()
    {
        var existeTabela = Schema.Table(_nomeDaTabela).Exists();

        if (existeTabela)
        {
            // If the helper returns null, the ?. stops the chain and Id gets no type, key or
            // nullability in this run.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Id")?
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable(); // ← ALTER para NOT NULL

            if (ExtencoesParaMigration
                    .CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description") is { } d1)
                d1.AsString(100)
                    .Nullable();

            if (ExtencoesParaMigration
                    .CriarCampoSeNaoExiste(this, _nomeDaTabela, "FormatCode") is { } d2)
                d2.AsString(100)
                    .Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("Id")
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable()

                .WithColumn("Description")
                .AsString(100)
                .Nullable()

                .WithColumn("FormatCode")
                .AsString(100)
                .Nullable();

            // Rows set only Id and Description, so FormatCode stays NULL, which its Nullable()
            // declaration allows.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Não Definido"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "Boleto"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 2 , Description = "Duplicata"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 3 , Description = "Pix Programado"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 4 , Description = "Bolecode"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 5 , Description = "Bolecash"});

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
