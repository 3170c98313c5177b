/*
 * Sets up a lookup of an integer Id key and a Description of up to 100 characters. A newly created
 * table is seeded with three rows, Ids 0 to 2. An existing table only has both columns passed
 * through the helper and gets no rows. Down drops the table when present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


[Migration(20260115154508, "Criação da tabela IV_IB_IdentifyBoeBy")]
public class _20260115154508_Criacao_da_Tabela_IdentifyBoeBy : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("IdentifyBoeBy");

    public override void Up()
    {
        // This check queries the database as Up runs, unlike the create and insert steps, which
        // are queued and applied afterwards in order.
        var existeTabela = Schema.Table(_nomeDaTabela).Exists();

        if (existeTabela)
        {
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

            // Keys are explicit because Id has no Identity(), and each value must be unique under
            // the primary key.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Não Informado"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "Número de Controle"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 2 , Description = "Nosso Número"});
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
