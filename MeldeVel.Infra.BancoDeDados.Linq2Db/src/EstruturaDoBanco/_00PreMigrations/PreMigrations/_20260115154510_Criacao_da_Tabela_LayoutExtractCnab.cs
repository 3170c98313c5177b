/*
 * Sets up a lookup of an integer Id key and a Description of up to 100 characters. A newly created
 * table is seeded with four rows, Ids 0 to 3. When the table already exists, only the two columns
 * pass through the helper and no rows are added. Down drops the table if it is present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


[Migration(20260115154510, "Criação da tabela IV_IB_LayoutExtractCnab")]
public class _20260115154510_Criacao_da_Tabela_LayoutExtractCnab : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("LayoutExtractCnab");

    public override void Up()
    {
        var existeTabela = Schema.Table(_nomeDaTabela).Exists();

        if (existeTabela)
        {
            // When the helper returns null, the ?. chain skips typing and keying Id in this run.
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

            // The rows are queued after Create.Table and run in that order. Id has no Identity(),
            // so every key is written out.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Não Definido"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "Cnab240"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 2 , Description = "DEB668 e DEB558"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 3 , Description = "BeldeLor - Extrato Simplificado"});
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
