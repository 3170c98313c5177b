/*
 * Sets up a lookup of an integer Id key and a Description of up to 100 characters, seeded with two
 * rows, Id 0 and Id 1, when the table is created. An existing table only has its columns passed
 * through the helper and gets no rows. Down drops the table when it is present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


[Migration(20260115154503, "Criação da tabela IV_IB_DeductiblePenaltyDays")]
public class _20260115154503_Criacao_da_Tabela_DeductiblePenaltyDays : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("DeductiblePenaltyDays");

    public override void Up()
    {
        var existeTabela = Schema.Table(_nomeDaTabela).Exists();

        if (existeTabela)
        {
            // When the helper returns null, the ?. chain declares nothing for Id in this run.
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

            // These inserts are queued after Create.Table and run in that order, because inserting
            // before the table exists would fail.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Dias Úteis"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "Dias Corridos"});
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
