/*
 * Sets up a lookup of an integer Id key and a Description of up to 100 characters. A newly created
 * table is seeded with five rows, Ids 0 to 4, each a behaviour text. When the table already
 * exists, Up only passes the two columns through the helper and inserts nothing. Down drops the
 * table whenever it exists.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


[Migration(20260115154509, "Criação da tabela IV_IB_InstallmentClosedBehavior")]
public class _20260115154509_Criacao_da_Tabela_InstallmentClosedBehavior : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("InstallmentClosedBehavior");

    public override void Up()
    {
        var existeTabela = Schema.Table(_nomeDaTabela).Exists();

        if (existeTabela)
        {
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Id")?
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable(); // ← ALTER para NOT NULL

            // The pattern match types Description only when the helper returns a non-null builder,
            // using the same width as the create branch.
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


            // Each Row maps its anonymous properties to columns by name. All five rows set
            // Description, though the column would also accept NULL.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Não permitir prosseguir"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "Gerar crédito para o cliente"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 2 , Description = "Determinar no retorno"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 3 , Description = "Gerar adiantamento para o cliente"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 4 , Description = "Não Gerar crédito para o cliente"});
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
