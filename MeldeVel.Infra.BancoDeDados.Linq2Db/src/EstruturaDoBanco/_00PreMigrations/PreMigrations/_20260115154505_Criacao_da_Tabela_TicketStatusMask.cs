/*
 * Sets up a status lookup of an integer Id key and a Description of up to 100 characters. A newly
 * created table is seeded with five rows, Ids 0 to 4. An existing table only has its two columns
 * passed through the helper and gets no rows. Down drops the table when present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


/// <summary>
/// The run order comes from this version, 20260115154517, not from the class name. FluentMigrator
/// applies it after every other migration beside it, including the one numbered 20260115154513.
/// </summary>
[Migration(20260115154517, "Criação da tabela IV_IB_TicketStatusMask")]
public class _20260115154505_Criacao_da_Tabela_TicketStatusMask : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TicketStatusMask");

    public override void Up()
    {
        var existeTabela = Schema.Table(_nomeDaTabela).Exists();

        if (existeTabela)
        {
            // When the helper returns null, the ?. chain leaves Id untouched in this run.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Id")?
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable(); // ← ALTER para NOT NULL

            if (ExtencoesParaMigration
                    .CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description") is { } d1)
                d1.AsString(100).Nullable();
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
                .Nullable();

            // Id has no Identity(), so each key is given explicitly starting at 0, and a repeated
            // Id would violate the PK_..._ID constraint.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Pendente"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "Liquidado"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 2 , Description = "Cancelado"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 3 , Description = "Baixado"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 4 , Description = "Todos"});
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
