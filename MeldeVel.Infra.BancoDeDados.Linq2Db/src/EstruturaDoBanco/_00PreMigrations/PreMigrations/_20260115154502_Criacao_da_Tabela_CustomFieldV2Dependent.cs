/*
 * Sets up a two-column lookup table: an integer Id primary key and a Description of up to 150
 * characters. A missing table is created and seeded with six rows, Ids 0 to 5. An existing table
 * only gets both columns passed through the helper and receives no rows. The existence check runs
 * against the database immediately, while the create and insert steps are queued and run in the
 * order written.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


[Migration(20260115154502, "Criação da tabela IV_IB_CustomFieldV2Dependent")]
public class _20260115154502_Criacao_da_Tabela_CustomFieldV2Dependent : Migration
{
    /// <summary>
    /// Computed once per migration instance, this name is shared by the existence check, the key
    /// constraint (PK_ plus the table name plus _ID), the inserts and Down, so all of them target
    /// the same table.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("CustomFieldV2Dependent");

    public override void Up()
    {
        var existeTabela = Schema.Table(_nomeDaTabela).Exists();

        if (existeTabela)
        {
            // The key column is spelled "Id", as the rows below insert it. The
            // null-conditional chain skips typing and keying when the helper returns null.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Id")?
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable(); // ← ALTER para NOT NULL

            if (ExtencoesParaMigration
                    .CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description") is { } d1)
                d1.AsString(150).Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("Id")
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable()

                .WithColumn("Description")
                .AsString(150)
                .Nullable();

            // Id has no Identity(), so each row supplies its own key, and a repeated Id would
            // violate the primary key.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Não definido"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "Todos Bancos"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 2 , Description = "Informar Lista"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 3 , Description = "Banco Mínimo"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 4 , Description = "Banco Máximo"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 5 , Description = "Valor Máximo Parcela"});
        }

    }

    /// <summary>
    /// Dropping the table removes the seeded rows with it, and the existence check keeps Down from
    /// failing when the table is already gone.
    /// </summary>
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
