/*
 * Sets up a lookup of an integer Id key and a Description of up to 100 characters. When the table
 * is missing, it is created and seeded with three rows, Ids 0 to 2. Otherwise Up only passes the
 * two columns through the helper and adds no rows. Down drops the table if it exists.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


[Migration(20260115154507, "Criação da tabela IV_IB_DrawerGuaranterCnpjCpfType")]
public class _20260115154507_Criacao_da_Tabela_DrawerGuaranterCnpjCpfType : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("DrawerGuaranterCnpjCpfType");

    public override void Up()
    {
        var existeTabela = Schema.Table(_nomeDaTabela).Exists();

        if (existeTabela)
        {
            // If the helper returns null, the ?. stops the chain and Id is left as it is in this
            // run.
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

            // Id 0 is an ordinary seeded row. Its key is given explicitly because Id has no
            // Identity().
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Não Definido"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "CNPJ"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 2 , Description = "CPF"});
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
