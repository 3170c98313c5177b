/*
 * Sets up a lookup of an integer Id key and a Description. A newly created table is seeded with
 * three rows, Ids 0 to 2. An existing table only has both columns passed through the helper and
 * receives no rows. Down drops the table when it is present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


[Migration(20260115154506, "Criação da tabela IV_IB_TipoDataBaixaRetorno")]
public class _20260115154506_Criacao_da_Tabela_TipoDataBaixaRetorno : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TipoDataBaixaRetorno");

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
                .AsString(150)
                .Nullable();

            // The inserts are queued after Create.Table, so the table exists when they run. The
            // anonymous property names must match the column names Id and Description.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Data da Ocorrência"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "Data do Crédito"});
            // At 77 characters this is the longest text here, so it fits the column with room to
            // spare.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 2 , Description = "Data de Lançamento = data da ocorrência e data do documento = data do crédito"});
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
